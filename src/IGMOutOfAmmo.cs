/// <summary>
/// At floor completion, true when the player exists and HasEquippedWeaponAmmo returns false; with
/// no player it reports false.
/// </summary>
public class IGMOutOfAmmo : IGMCondition
{
	public IGMOutOfAmmo()
	{
	}
	
	public override void OnFloorComplete()
	{
		bool isOutOfAmmoTimeChecker = false;
		CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
		if( playerPersistentScript != null && playerPersistentScript.HasEquippedWeaponAmmo() == false ) isOutOfAmmoTimeChecker = true;
		BaseDoFloorUpdate( isOutOfAmmoTimeChecker );
	}
}
