/*
 * Keeps a pickup valid until its holder dies, then rolls once to decide whether it survives that
 * death.
 */
using UnityEngine;

public class PickupLifetime_Died_Chance : IPickupLifetime
{
	private PickupLifetimeDef_Died_Chance def;
	private CombatHealth health;
	
	private bool valid = true;
	
	public PickupLifetime_Died_Chance(PickupLifetimeDef_Died_Chance def, GameObject owner)
	{
		this.def = def;
		health = owner.GetOrCreateComponent<CombatHealth>();
		health.Died += OnDied;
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
		// Example: with DefaultChance 0.3, a roll of 0.2 ends the pickup and a roll of 0.5 keeps
		// it.
		valid = Random.Range(0.0f, 1.0f) >= def.DefaultChance;
	}

	public void Reset(GameObject owner)
	{
		health.Died -= OnDied;
		health = owner.GetOrCreateComponent<CombatHealth>();
		health.Died += OnDied;
		valid = true;
	}
	
	public bool IsValid()
	{
		return valid;
	}
}
