public class IGM_HasAmmoForEquippedWeapon : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		// The answer comes directly from the player record.
		return persistentInstance.HasEquippedWeaponAmmo();
	}
}
