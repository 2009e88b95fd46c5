/// <summary>
/// At floor completion, true only when the player exists, doesn't own Pistol, the catalogue finds a
/// Pistol entry, and its gold or coin price is zero or more and within that balance. Otherwise it
/// reports false.
/// </summary>
public class IGMCanBuyPistol : IGMCondition
{
	public IGMCanBuyPistol()
	{
	}

	override public void OnFloorComplete()
	{
		bool canBuyUnOwnedPistol = false;
		CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr.WeaponType pistolData;
		if( playerPersistentScript != null && playerPersistentScript.IsWeaponOwned("Pistol") == false
		    && CustomisationMgr.GetFromCustomisationCentral().FindWeaponType( "Pistol", out pistolData ) )
		{
			// Check we have the dosh
			canBuyUnOwnedPistol = ( (pistolData.goldPrice >= 0 && pistolData.goldPrice <= playerPersistentScript.GetCurrentGold())
			                       || (pistolData.coinPrice >= 0 && pistolData.coinPrice <= playerPersistentScript.GetCurrentCoins()) );
		}
		
		BaseDoFloorUpdate( canBuyUnOwnedPistol );
	}
}
