/*
 * At start, spawns the first listed prefab whose quality requirement the device meets, at this
 * object's position and rotation and parented under it, then fires the dsoInstantiated callback.
 */
using UnityEngine;

public class DeviceSpecificObject : MonoBehaviour
{
	public bool ExactMatch;
	public DevicePrefab[] deviceSpecificPrefab;

	public delegate void DeviceSpecificObjectInstantiated();

	public DeviceSpecificObjectInstantiated dsoInstantiated;
	
	void Start () 
	{
		GameObject prefabToSpawn = null;

		if(deviceSpecificPrefab != null)
		{
			foreach (DevicePrefab prefab in deviceSpecificPrefab)
			{
				if(prefab.prefab == null)
					continue;
				
				// With ExactMatch an entry must match the quality level exactly and also pass the
				// at-least check; without it only the at-least check applies. Array order sets
				// priority.
				if(ExactMatch)
				{
					if(!prefab.quality.MatchQualityLevel())
						continue;
				}
				if(!prefab.quality.AtLeastQualityLevel())
					continue;
				
				prefabToSpawn = prefab.prefab;
				break;
			}
		}
		
		// If no entry qualifies, nothing is spawned and the callback is not fired.
		if(prefabToSpawn==null)
			return;

		GameObject newInstance = Instantiate(prefabToSpawn, transform.position, transform.rotation) as GameObject;
		newInstance.transform.parent = transform;

		if(dsoInstantiated != null)
		{
			dsoInstantiated();
		}
	}
}
