/*
 * Instantiates a prefab on Start or on click. It places the copy at an assigned transform,
 * otherwise at the first object with a given tag, otherwise at the world origin, and can destroy
 * the copy after a delay.
 */
using UnityEngine;

public class SpawnPrefab : MonoBehaviour 
{
	public GameObject spawnPrefab;
	public Transform spawnLocationObject = null;
	[ShowAsTag] public string spawnLocationObjectTag = null;
	public bool spawnOnStart = false;
	public bool spawnOnClick = false;
	/// <summary>
	/// Any negative value keeps the spawned copy; 0 or more schedules its destruction after that
	/// many seconds.
	/// </summary>
	public float destroySpawnPrefabTime = -1f; // no destroy

	/// <summary>
	/// Holds only the most recent spawn, so a later spawn replaces the reference to an earlier
	/// copy.
	/// </summary>
	private Object spawnedObject = null;



	// Use this for initialization
	private void Start () 
	{
		if(spawnOnStart)
		{
			Spawn();
		}
	}
	
	private void OnClick()
	{
		if(enabled && spawnOnClick)
		{
			Spawn ();
		}
	}

	/// <summary>
	/// Visits every descendant of the transform depth-first, skipping null children.
	/// </summary>
	void validateChild (Transform tr) {
		for (int i = 0; i < tr.childCount; i++) {
			Transform c = tr.GetChild(i);
			if (c == null)
			{
				continue;
			}
			
			validateChild(c);
		}
	}

	private void Spawn()
	{
		if (spawnPrefab == null)
		{
			return;
		}

		validateChild (spawnPrefab.transform);

		bool objectSpawned = false;
	
		if(spawnLocationObject != null)
		{
			spawnedObject = Instantiate(spawnPrefab, spawnLocationObject.position, spawnLocationObject.rotation);
			objectSpawned = spawnedObject != null;
		}
		else if(NTExtensions.IsTagValid(spawnLocationObjectTag))
		{
			GameObject taggedObject = GameObject.FindGameObjectWithTag(spawnLocationObjectTag);
			
			if(taggedObject != null)
			{
				spawnedObject = Instantiate(spawnPrefab, taggedObject.transform.position, taggedObject.transform.rotation);
				objectSpawned = spawnedObject != null;
			}
		} 
	
		// The origin fallback also covers a valid tag that matches no object in the scene.
		if (!objectSpawned)
		{
			spawnedObject = Instantiate(spawnPrefab, Vector3.zero, Quaternion.identity);
		}
		
		if(destroySpawnPrefabTime >= 0f && spawnedObject != null)
		{
			Destroy(spawnedObject, destroySpawnPrefabTime);
		}
	}
}
