using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helps with pools of objects, improves performance drastically on mobile!
/// 
/// Usage:
/// GameObject instance = PoolManager.Instance.GetNext( Prefab ) as GameObject;
/// </summary>
public class PoolManager : MonoBehaviour
{
	public PoolSetup[] PoolsSetup;
	
	/// <summary>
	/// A simple class to make a config for a pool of desired prefab.
	/// </summary>
	[System.Serializable]
	public class PoolSetup
	{
		public GameObject Prefab;
		public int PreCacheCount;
	}

	static PoolManager instance;

	public int NonSetupInstanceCount = 2;
	
    // The pool from which we get spawns
    Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    // Singleton access, creates an instance if there's none :)
    public static PoolManager Instance
    {
        get
        {
			if (instance == null)
			{
				GameObject go = new GameObject("PoolManager");
				instance = go.AddComponent<PoolManager>();
			}
			
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

	void OnDestroy() {
		// Clearing this lets the Instance getter create a fresh manager next time.
		instance = null;
	}
	
    void Start()
    {
		if(PoolsSetup != null)
		{
			foreach(PoolSetup setup in PoolsSetup)
			{
				if(setup.Prefab == null)
					continue;
				
				// A count of zero or less creates no pool entry for this prefab.
				if(setup.PreCacheCount <= 0)
					continue;
				
				PreparePool(setup.Prefab);
				
				for(int i = 0; i < setup.PreCacheCount; i++)
				{
					GameObject go = Instantiate(setup.Prefab) as GameObject;
					// Pools are keyed by prefab name, so different prefabs with the same name
					// share one list.
					pool[setup.Prefab.name].Add(go);
				}
			}
		}
    }

	/// <summary>
	/// Returns true if it has a config created.
	/// </summary>
	/// <returns><c>true</c>, if config has object or <c>false</c> otherwise.</returns>
	/// <param name="prefabName">Prefab name.</param>
	public bool HasConfig(string prefabName)
	{
		if(PoolsSetup == null)
			return false;
		
		foreach(PoolSetup setup in PoolsSetup)
		{
			if(setup.Prefab != null && setup.Prefab.name == prefabName)
				return true;
		}
		
		return false;
	}
	
    /// <summary>
    /// ONLY FOR NON SETUP PREFABS
	/// Returns the very next object in queue, useful for bullets, if it's not instance count user setting then creates,
	/// if it does it pops the very first one and send it next to queue, so cycles.
    /// </summary>
    public GameObject GetNext(GameObject prefab)
    {
        PreparePool(prefab);
        
		if(pool[prefab.name].Count > NonSetupInstanceCount && !HasConfig(prefab.name))
		{
			GameObject temp = pool[prefab.name][0];
			pool[prefab.name].RemoveAt(0);

			Destroy(temp);
		}
		
		if(pool[prefab.name].Count < NonSetupInstanceCount)
            pool[prefab.name].Add(Instantiate(prefab) as GameObject);
		
        // The front entry moves to the back but stays in the list, so the pool keeps this
        // reference and will hand it out again on a later call.
        GameObject spawn = pool[prefab.name][0];
        pool[prefab.name].RemoveAt(0);
        pool[prefab.name].Add(spawn);

        return spawn;
	}

	/// <summary>
	/// Returns the object, and remove it from poll.
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="prefab">Prefab.</param>
	public GameObject Pop(GameObject prefab)
	{
		PreparePool(prefab);
		
		if(pool[prefab.name].Count == 0)
            pool[prefab.name].Add(Instantiate(prefab) as GameObject);

        GameObject spawn = pool[prefab.name][0];
        // Unlike GetNext, the object leaves the list, so the pool no longer tracks or reuses it.
        pool[prefab.name].RemoveAt(0);
        
		return spawn;		
	}

	/// <summary>
	/// Creates the new instance and returns.
	/// </summary>
	/// <returns>The new.</returns>
	/// <param name="prefab">Prefab.</param>
	/// <param name="pos">Position.</param>
	/// <param name="rot">Rotation.</param>
	public GameObject CreateNew(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		PreparePool(prefab);
		
		GameObject spawn = Instantiate(prefab, pos, rot) as GameObject;
		// The new copy joins the pool, so later Pop or GetNext calls can return it.
		pool[prefab.name].Add(spawn);
		
		return spawn;
	}

	/// <summary>
	/// Prepares the pool for either initial or request for a new object.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	void PreparePool(GameObject prefab)
	{
		if(!pool.ContainsKey(prefab.name))
        {
            pool.Add(prefab.name, new List<GameObject>());
        }

        for(int i = 0; i < pool[prefab.name].Count; i++)
        {
            // Unity's overloaded == also matches destroyed objects, so entries destroyed elsewhere
            // are dropped here. RemoveAt(i--) steps back so the entry that shifts into slot i is
            // still checked.
            if(pool[prefab.name][i] == null)
                pool[prefab.name].RemoveAt(i--);
        }
	}
}
