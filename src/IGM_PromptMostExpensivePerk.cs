/*
 * Picks the most expensive permanent perk the player can buy and afford right now, and opens its
 * shop prompt with an optional discount. Candidates exclude perks sold in the OneShot or Endless
 * shops, three bonus slots and Stamina effects, and they must pass CanItemBeBought. Returns true
 * whenever the customisation scene object exists, whether or not a perk was found.
 */
using UnityEngine;

public class IGM_PromptMostExpensivePerk : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptMostExpensivePerk()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
		if ( cObject == null ) return false;
		
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance( );
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral( );
		FrontendConsumablesMediator frontendAPI = FrontendConsumablesMediator.GetFromCustomisationCentral( );
		
		var consumables = customisationMgr.FindAllPermanentConsumables( );
		int currentCoins = customisationPlayer.GetCurrentCoins( );
		int currentGold = customisationPlayer.GetCurrentGold( );
		
		string currentPerkUniqueTag = string.Empty;
		int currentPerkCoinPrice = -1;
		int currentPerkGoldPrice = -1;
        foreach ( var it in consumables )
		{
            foreach( var perkType in it.consumables )
            {
 				if ( perkType.IsAvailableForShop( CustomisationMgr.ConsumableType.Shop.OneShot ) ) continue;

 				if ( perkType.IsAvailableForShop( CustomisationMgr.ConsumableType.Shop.Endless ) ) continue;
                
                if ( perkType.slot == "Bonus_Cash01" || perkType.slot == "Bonus_XP01" || perkType.slot == "Bonus_Gold01" ) continue;
                
  				if ( customisationPlayer.CanItemBeBought( it.effect, perkType ) && it.effect != CustomisationMgr.ConsumedEffect.Stamina )
  				{
					// A price equal to the balance counts as affordable. Coins win over gold: the
					// gold test runs only if the coin test fails, and it compares against the gold
					// price of the current winner, which may have been chosen by coins.
					if(perkType.coinPrice != -1 && perkType.coinPrice <= currentCoins
						&& perkType.coinPrice > currentPerkCoinPrice)
					{
						currentPerkUniqueTag = perkType.uniqueTag;
						currentPerkCoinPrice = perkType.coinPrice;
						currentPerkGoldPrice = perkType.goldPrice;
					}
					else if(perkType.goldPrice != -1 && perkType.goldPrice <= currentGold
							&& perkType.goldPrice > currentPerkGoldPrice)
					{
						currentPerkUniqueTag = perkType.uniqueTag;
						currentPerkCoinPrice = perkType.coinPrice;
						currentPerkGoldPrice = perkType.goldPrice;
					}
  				}
            }
		}
		
		if(currentPerkUniqueTag != string.Empty)
		{
			// Applied only when both amounts are nonzero, with the arguments in gold-then-coins
			// order.
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyDiscount(currentPerkUniqueTag, goldDiscount, coinsDiscount);
			
			frontendAPI.PromptItem(currentPerkUniqueTag);
		}
		
        return true;
	}
}
