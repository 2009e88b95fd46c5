/*
 * Data asset pairing a socket with quality-tiered effect prefabs; GetEffectPrefab returns the
 * first prefab whose quality level is met, or null when there is none or no list.
 */
using UnityEngine;

public class CombatEffectData : ScriptableObject 
{
    [ObjectAsType("Parameters/Names/SocketTypes")]
	public SocketType Socket;

    public DevicePrefab[] EffectPrefabs;
	
	public GameObject GetEffectPrefab() 
    {
        if (EffectPrefabs != null)
        {
            foreach(DevicePrefab data in EffectPrefabs)
            {
                if(data.quality.AtLeastQualityLevel())
                {
                    return data.prefab;
                }
            }

        }
        return null;
	}
}
