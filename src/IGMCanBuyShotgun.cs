/// <summary>
/// At floor completion, true only when the player exists, doesn't own Shotgun, the catalogue finds
/// a Shotgun entry, and its gold or coin price is zero or more and within that balance. Otherwise
/// it reports false.
/// </summary>
public class IGMCanBuyShotgun : IGMCondition
{
	public IGMCanBuyShotgun()
	{
	}

	override public void OnFloorComplete()
	{
		bool canBuyUnOwnedShotgun = false;
		CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr.WeaponType shotgunData;
		if( playerPersistentScript != null && playerPersistentScript.IsWeaponOwned("Shotgun") == false
		    && CustomisationMgr.GetFromCustomisationCentral().FindWeaponType( "Shotgun", out shotgunData ) )
		{
			// Check we have the dosh
			canBuyUnOwnedShotgun = ( (shotgunData.goldPrice >= 0 && shotgunData.goldPrice <= playerPersistentScript.GetCurrentGold())
			                       || (shotgunData.coinPrice >= 0 && shotgunData.coinPrice <= playerPersistentScript.GetCurrentCoins()) );
		}
		
		BaseDoFloorUpdate( canBuyUnOwnedShotgun );
	}
}
