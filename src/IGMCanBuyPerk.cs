/// <summary>
/// At floor completion, scans only consumable groups whose effect is Health and skips items offered
/// in the OneShot shop. The first item that is priced at zero or more within the coin or gold
/// balance, and that the player's CanItemBeBought also accepts for that effect, reports true and
/// ends the scan. Otherwise, or with no player, it reports false.
/// </summary>
public class IGMCanBuyPerk : IGMCondition
{
	public IGMCanBuyPerk()
	{
	}

	override public void OnFloorComplete()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		if( player == null ) { BaseDoFloorUpdate( false ); return; }
		int currentGold = player.GetCurrentGold();
		int currentCoin = player.GetCurrentCoins();
		CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
		foreach( CustomisationMgr.ConsumableGroup groupIndexed in custMgr.allConsumableGroups )
		{
			if( groupIndexed.effect != CustomisationMgr.ConsumedEffect.Health ) continue;
			foreach( CustomisationMgr.ConsumableType itemIndexed in groupIndexed.consumables )
			{
				// Dlc artifacts can't recur in the IGM
				if( itemIndexed.IsAvailableForShop( CustomisationMgr.ConsumableType.Shop.OneShot ) ) continue;

				bool playerCanBuyThisItem = ( (itemIndexed.coinPrice >= 0 && itemIndexed.coinPrice <= currentCoin)
			                             || (itemIndexed.goldPrice >= 0 && itemIndexed.goldPrice <= currentGold) );
				if( playerCanBuyThisItem )
				{
					bool checkedItemOwnable = player.CanItemBeBought( groupIndexed.effect, itemIndexed );
					if( checkedItemOwnable )
					{
						BaseDoFloorUpdate( true );
						return;
					}
				}
			}
		}
		
		BaseDoFloorUpdate( false );
	}
}
