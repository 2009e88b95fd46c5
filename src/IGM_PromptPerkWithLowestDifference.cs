/*
 * Finds the buyable permanent perk the player is closest to affording but cannot yet pay for, and
 * opens its prompt with an optional discount. Perks are filtered as in the most-expensive perk
 * prompt, priced after applying each discount, and compared by balance minus price. searchByCoins
 * and searchByGold switch each currency's search on or off. Returns true whenever the
 * customisation scene object exists.
 */
using UnityEngine;

public class IGM_PromptPerkWithLowestDifference : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;
	public bool searchByCoins = true;
	public bool searchByGold = true;

	public IGM_PromptPerkWithLowestDifference()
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
		// Starting at -int.MaxValue lets an ordinary first shortfall replace these values.
		int difCoinPrice = -int.MaxValue;
		int difGoldPrice = -int.MaxValue;

		int discountedCoinPrice = -1;
		int discountedGoldPrice = -1;
		int newCoinDif = -int.MaxValue;
		int newGoldDif = -int.MaxValue;
        
        foreach ( var it in consumables )
		{
            foreach( var perkType in it.consumables )
            {
 				if ( perkType.IsAvailableForShop( CustomisationMgr.ConsumableType.Shop.OneShot ) ) continue;

 				if ( perkType.IsAvailableForShop( CustomisationMgr.ConsumableType.Shop.Endless ) ) continue;
                
                if ( perkType.slot == "Bonus_Cash01" || perkType.slot == "Bonus_XP01" || perkType.slot == "Bonus_Gold01" ) continue;
                
  				if ( customisationPlayer.CanItemBeBought( it.effect, perkType ) && it.effect != CustomisationMgr.ConsumedEffect.Stamina )
  				{
					// Each discount is applied on its own during the search, while ApplyDiscount
					// below needs both to be nonzero.
					discountedCoinPrice = IGMUtils.GetDiscountedPrice(perkType.coinPrice, coinsDiscount);
					discountedGoldPrice = IGMUtils.GetDiscountedPrice(perkType.goldPrice, goldDiscount);
					newCoinDif = currentCoins - discountedCoinPrice;
					newGoldDif = currentGold - discountedGoldPrice;
					
					// Only shortfalls count (a difference below 0), and the one nearest zero wins.
					// Example: 300 coins against discounted prices of 350 and 500 gives -50 and
					// -200, so the 350 perk is kept.
					if(searchByCoins && discountedCoinPrice != -1 && newCoinDif > difCoinPrice
					   && newCoinDif < 0)
					{
						currentPerkUniqueTag = perkType.uniqueTag;
						difCoinPrice = newCoinDif;
						difGoldPrice = newGoldDif;
					}
					else if(searchByGold && discountedGoldPrice != -1 && newGoldDif > difGoldPrice
					   		&& newGoldDif < 0)
					{
						currentPerkUniqueTag = perkType.uniqueTag;
						difCoinPrice = newCoinDif;
						difGoldPrice = newGoldDif;
					}
  				}
            }
		}
		
		if(currentPerkUniqueTag != string.Empty)
		{
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyDiscount(currentPerkUniqueTag, goldDiscount, coinsDiscount);
			
			frontendAPI.PromptItem(currentPerkUniqueTag);
		}
		
        return true;
	}
}
