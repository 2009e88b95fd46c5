/*
 * Keeps a pickup valid until its holder dies, then asks the score manager for a drop result keyed
 * by the holder's name. Each death overwrites the previous result, and Reset restores validity.
 */
using UnityEngine;

public class PickupLifetime_Died_DataDriven : IPickupLifetime
{
	private PickupLifetimeDef_Died_DataDriven def;
	private CombatHealth health;
	private GameObject owner;
	
	private bool valid = true;
	
	public PickupLifetime_Died_DataDriven(PickupLifetimeDef_Died_DataDriven def, GameObject owner)
	{
		this.def = def;
		health = owner.GetOrCreateComponent<CombatHealth>();
		health.Died += OnDied;
		this.owner = owner;
	}
	
	public void TearDown()
	{
		if(health != null)
		{
			health.Died -= OnDied;
			health = null;
		}
	}
	
	public void OnDied(CombatHealth health)
	{
		// Removes the last seven characters of the name before the lookup, so the name must be at
		// least that long.
		string ownerName = owner.name.Remove(owner.name.Length - 7 , 7);

		// owner is the object given to the constructor or to the latest Reset. A true drop
		// result ends the pickup.
		if (ScoreManager.Instance.GetDropResult(ownerName))
		{
			valid = false;
		}
		else
		{
			valid = true;
		}
	}

	public void Reset(GameObject owner)
	{
		health.Died -= OnDied;
		health = owner.GetOrCreateComponent<CombatHealth>();
		health.Died += OnDied;
		this.owner = owner;
		valid = true;
	}
	
	public bool IsValid()
	{
		return valid;
	}
}
