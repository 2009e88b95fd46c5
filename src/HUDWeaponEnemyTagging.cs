/*
 * Draws a crosshair over each enemy tagged during weapon selection mode, driven by
 * WeaponSelectionMode's static events. Triggered supplies the crosshair prefab, NewEnemyTagged
 * appends enemies, and Expired clears both lists and destroys the crosshairs. Each frame, Update
 * pairs enemy i with crosshair i, creating crosshairs as needed, and projects the enemy's head
 * bone from the main camera into the UI camera's space.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDWeaponEnemyTagging : MonoBehaviour
{			
	public string crosshairBoneName = "head";
	
	public Camera UICamera;
	public Color crosshairColour = Color.gray;
	public Color crosshairKillColour = Color.red;
	
	private Camera mainCamera;
	private GameObject crosshairPrefab;
	
	private List<WeaponSelectionMode.TaggedEnemy> taggedEnemies = new List<WeaponSelectionMode.TaggedEnemy>();

	private List<GameObject> crosshairs = new List<GameObject>();
	
	void Start()
	{
		mainCamera = GameObject.FindWithTag("MainCamera").camera;
		WeaponSelectionMode.Triggered += Triggered;
		WeaponSelectionMode.NewEnemyTagged += NewEnemyTagged;
		WeaponSelectionMode.Expired += Cleanup;
		
	}

	void OnDestroy()
	{
		WeaponSelectionMode.Triggered -= Triggered;
		WeaponSelectionMode.NewEnemyTagged -= NewEnemyTagged;
		WeaponSelectionMode.Expired -= Cleanup;
	}

	void Update()
	{
		// Before Triggered or after Cleanup there is no prefab, so tags are kept but nothing is
		// drawn.
		if (crosshairPrefab == null)
		{
			return;
		}
		
		for (int i = 0; i < taggedEnemies.Count; i++)
		{
			// Crosshairs are only added here, so the list grows to match the tag count: a third
			// tag adds a third crosshair.
			if (crosshairs.Count < i + 1)
			{
				GameObject crosshair = Instantiate(crosshairPrefab) as GameObject;
				crosshair.transform.parent = transform;
				crosshair.transform.localScale = crosshairPrefab.transform.localScale;
				crosshairs.Add(crosshair);
			}
			
			crosshairs[i].transform.position = TransformWorldPointToHUDPoint(GetCrosshairPosition(taggedEnemies[i].Enemy.transform));
			
			Color crosshairColour = taggedEnemies[i].PotentialKill ? crosshairKillColour : this.crosshairColour;
			crosshairs[i].GetComponentInChildren<UISprite>().color = crosshairColour;
			UILabel countLabel = crosshairs[i].GetComponentInChildren<UILabel>();
			countLabel.color = crosshairColour;
			// The count shows only for enemies tagged more than once.
			countLabel.text = taggedEnemies[i].TagCount > 1 ? taggedEnemies[i].TagCount.ToString() : string.Empty;
		}
	}
	
	private Vector3 GetCrosshairPosition(Transform t)
	{
		Transform targetBone = t.FindRecursively(crosshairBoneName);
		
		if (targetBone != null) 
		{
			return targetBone.position;
		}
		else
		{
			return t.position;
		}
	}

	private Vector3 TransformWorldPointToHUDPoint(Vector3 worldPoint)
	{
		Vector3 vec = mainCamera.WorldToScreenPoint(worldPoint);
		vec.z = 0.0f;
		// The screen position is kept and its depth dropped before mapping into the UI camera's
		// world space.
		return UICamera.ScreenToWorldPoint(vec);
	}

	private void Triggered(SmartBombData data)
	{
		crosshairPrefab = data.CrosshairTargetPrefab;
	}

	private void NewEnemyTagged (WeaponSelectionMode.TaggedEnemy enemy)
	{
		taggedEnemies.Add(enemy);
	}

	private void Cleanup()
	{
		taggedEnemies.Clear();
		crosshairPrefab = null;
		
		foreach (GameObject crosshair in crosshairs)
		{
			if (crosshair != null)
			{
				Destroy(crosshair);
			}
		}
		
		crosshairs.Clear();
	}
}
