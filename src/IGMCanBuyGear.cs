/// <summary>
/// At floor completion, reports true as soon as any clothing item in the catalogue is unowned and
/// affordable. Affordable means its coin or gold price is zero or more and no higher than that
/// balance. A missing player, or no such item, reports false.
/// </summary>
public class IGMCanBuyGear : IGMCondition
{
	public IGMCanBuyGear()
	{
	}

	override public void OnFloorComplete()
	{
		bool canBuyUnOwnedGear = false;
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		if( player == null ) { BaseDoFloorUpdate( false ); return; }
		int currentGold = player.GetCurrentGold();
		int currentCoin = player.GetCurrentCoins();
		CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
		foreach( CustomisationMgr.GearItem checkedGear in custMgr.allClothingItemTypes )
		{
			if( ( checkedGear.coinPrice >= 0 && checkedGear.coinPrice <= currentCoin
			                || checkedGear.goldPrice >= 0 && checkedGear.goldPrice <= currentGold )
			                && player.IsGearOwned( checkedGear.uniqueTag, CustomisationPlayer.GearType.Clothing ) == false )
			{
				canBuyUnOwnedGear = true;
				break;
			}
		}
		
		BaseDoFloorUpdate( canBuyUnOwnedGear );
	}
}
