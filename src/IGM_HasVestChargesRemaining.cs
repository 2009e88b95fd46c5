using UnityEngine;

public class IGM_HasVestChargesRemaining : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		// Zero or less durability on the equipped vest counts as no charges.
		return persistentInstance.GetEquippedVestDurability() > 0;
	}
}
