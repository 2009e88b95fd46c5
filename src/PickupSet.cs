/*
 * A pickup set definition pairs a pickup definition with two lists of lifetime definitions, and
 * Create turns it into a runtime set for an owner. The runtime set builds the pickup and one
 * lifetime instance per definition. After a pickup it resets every lifetime to the new holder, and
 * it tears all of them down when destroyed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PickupSetDef : ScriptableObject
{
	[SerializeField][EditInlineNew(typeof(IPickupDef))]
	private UnityEngine.Object pickupDef;
	[SerializeField]
	private PickupLifetimeObject[] lifetime_Discard;
	[SerializeField]
	private PickupLifetimeObject[] lifetime_Destroy;
	
	public IPickupDef PickupDef
	{
		get { return pickupDef as IPickupDef; }
	}
	
	public PickupLifetimeObject[] LifetimeDiscardObj
	{
		get { return lifetime_Discard; }
	}
	
	public PickupLifetimeObject[] LifetimeDestroyObj
	{
		get { return lifetime_Destroy; }
	}
	
	public PickupSet_Runtime Create(GameObject owner)
	{
		return new PickupSet_Runtime(this, owner);
	}
}

[System.Serializable]
public class PickupSet_Runtime
{
	private PickupSetDef pickupSet;
	private IPickup pickup;
	private IPickupLifetime[] lifetime_Discard;
	private IPickupLifetime[] lifetime_Destroy;
	
	public PickupSet_Runtime(PickupSetDef pickupSet, GameObject owner)
	{
		this.pickupSet = pickupSet;
		this.pickup = this.pickupSet.PickupDef.Create();
		
		CreateLifetimeInstances(this.pickupSet.LifetimeDiscardObj, 
								out this.lifetime_Discard, owner);
		
		CreateLifetimeInstances(this.pickupSet.LifetimeDestroyObj, 
								out this.lifetime_Destroy, owner);
	}
	
	public IPickup Pickup 
	{ 
		get { return pickup; }	
	}
	
	public IPickupLifetime[] DiscardLifetime 
	{ 
		get { return lifetime_Discard; }	
	}
	
	public IPickupLifetime[] DestroyLifetime 
	{ 
		get { return lifetime_Destroy; }	
	}
	
	/// <summary>
	/// Returns the pickup's own result; the lifetimes are reset to go whatever that result is.
	/// </summary>
	public bool PickupBy(GameObject go)
	{
		bool result = pickup.PickupBy(go);
		
		//Re-setting of lifetime is done after the pickup is complete.
		foreach(IPickupLifetime l in lifetime_Destroy)
		{
			l.Reset(go);
		}
		foreach(IPickupLifetime l in lifetime_Discard)
		{
			l.Reset(go);
		}
		
		return result;
	}
	
	public bool Discard() 
	{
		return pickup.Discard();
	}
	
	public void Destroy()
	{
		pickup.Destroy();
		
		foreach(IPickupLifetime l in lifetime_Discard)
		{
			l.TearDown();
		}
		foreach(IPickupLifetime l in lifetime_Destroy)
		{
			l.TearDown();
		}
	}
	
	private void CreateLifetimeInstances(PickupLifetimeObject[] defs, 
											out IPickupLifetime[] lifetime,
											GameObject owner)
	{
		// Instances keep the order of their definitions, and an empty definition array gives an
		// empty lifetime array.
		lifetime = new IPickupLifetime[defs.Length];
		for(int i = 0; i < defs.Length; ++i)
		{
			lifetime[i] = (defs[i].Lifetime as IPickupLifetimeDef).Create(owner);
		}
	}

	public bool IsRetainable()
	{
		return pickup.IsRetainable();
	}
}
