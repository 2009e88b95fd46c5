public class IGM_IsAnyWeaponOwned : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		// An equipped weapon is taken as proof that a weapon is owned.
		return persistentInstance.HasEquippedWeapon();
	}
}
