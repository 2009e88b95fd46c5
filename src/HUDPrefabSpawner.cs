/*
 * Creates the menu bar from a prefab in Awake, so it exists before any Start reads menuBar. The
 * bar is parented under this object at the world origin with unit scale.
 */
using UnityEngine;

public class HUDPrefabSpawner : MonoBehaviour 
{
	public GameObject menuBarRootPrefab = null;
	public GameObject menuBar { get; private set; }

	// Use this for initialization
	void Awake() 
	{
		menuBar = Instantiate(menuBarRootPrefab, menuBarRootPrefab.transform.position, menuBarRootPrefab.transform.rotation) as GameObject; 
		menuBar.transform.parent = gameObject.transform;
		// Set after parenting, so the bar sits at the world origin instead of keeping the prefab's
		// position.
		menuBar.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
		menuBar.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
	}
}
