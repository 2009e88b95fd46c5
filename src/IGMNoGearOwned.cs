/// <summary>
/// At floor completion, true when the player owns no armour and at least one clothing item has a
/// coin or gold price of zero or more within that balance. Owning armour, having no player or
/// finding nothing affordable reports false. Ownership of individual clothing items is not checked.
/// </summary>
public class IGMNoGearOwned : IGMCondition
{
	public IGMNoGearOwned()
	{
	}
	
	private bool DoMyTest()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		if( player != null )
		{
			if( player.IsArmourOwned() == true ) return false;
			
			int currentGold = player.GetCurrentGold();
			int currentCoin = player.GetCurrentCoins();
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			foreach( CustomisationMgr.GearItem checkedGear in custMgr.allClothingItemTypes )
			{
				bool playerCanBuyThisItem = ( (checkedGear.coinPrice >= 0 && checkedGear.coinPrice <= currentCoin)
			                             || (checkedGear.goldPrice >= 0 && checkedGear.goldPrice <= currentGold) );
				if( playerCanBuyThisItem )
				{
					return true;
				}
			}
		}
		
		// So we have no armour, and can't buy any armour..
		return false;
	}
	
	public override void OnFloorComplete() { BaseDoFloorUpdate( DoMyTest() ); }
}
