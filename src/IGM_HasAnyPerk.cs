using UnityEngine;

public class IGM_HasAnyPerk : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		// Only permanent buffs are counted; timed consumables do not make this true.
		return persistentInstance.GetPermanentBuffs().Count > 0;
	}
}
