/*
 * Runs the same selection as the affordable-perk prompt but ignores the player's balance, so it
 * opens the priciest buyable permanent perk even if it cannot be paid for yet. The same shop,
 * slot, Stamina and CanItemBeBought filters apply, and it returns true whenever the customisation
 * scene object exists.
 */
using UnityEngine;

public class IGM_PromptMostExpensivePerkDisregardMoney : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptMostExpensivePerkDisregardMoney()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
		if ( cObject == null ) return false;
		
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance( );
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral( );
		FrontendConsumablesMediator frontendAPI = FrontendConsumablesMediator.GetFromCustomisationCentral( );
		
		var consumables = customisationMgr.FindAllPermanentConsumables( );
		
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
					// The highest coin price wins. An item with no coin price, or one that does
					// not beat the winner's, can still win on gold against the current winner's
					// gold price. Example: with a winner at 200 coins and 3 gold, a gold-only perk
					// at 8 gold replaces it.
					if(perkType.coinPrice != -1 && perkType.coinPrice > currentPerkCoinPrice)
					{
						currentPerkUniqueTag = perkType.uniqueTag;
						currentPerkCoinPrice = perkType.coinPrice;
						currentPerkGoldPrice = perkType.goldPrice;
					}
					else if(perkType.goldPrice != -1 && perkType.goldPrice > currentPerkGoldPrice)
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
			// Needs both discounts nonzero, and gold is passed before coins.
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyDiscount(currentPerkUniqueTag, goldDiscount, coinsDiscount);
			
			frontendAPI.PromptItem(currentPerkUniqueTag);
		}
		
        return true;
	}
}
