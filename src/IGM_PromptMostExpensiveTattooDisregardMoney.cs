/*
 * Works like the affordable tattoo prompt but with no balance test: among tattoos that are
 * star-unlocked, visible and unowned, it prompts the highest-priced one, with an optional
 * discount. Returns false when none qualifies or the customisation scene object is missing.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveTattooDisregardMoney : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptMostExpensiveTattooDisregardMoney()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
        if ( cObject == null ) return false;

		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance( );
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral( );
		FrontendGearMediator frontendAPI = FrontendGearMediator.GetFromCustomisationCentral( );
		
		int totalStars = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount( );
		
		var tattoos = customisationMgr.GetAllGearOfType( CustomisationPlayer.GearType.Tattoos );
		
		string currentTattooUniqueId = string.Empty;
		int currentTattooCoinPrice = -1;
		int currentTattooGoldPrice = -1;
		foreach(var tattoo in tattoos)
		{
			if(totalStars >= tattoo.starPrice
				&& !tattoo.hidden
		   		&& !customisationPlayer.IsGearOwned(tattoo.uniqueTag, CustomisationPlayer.GearType.Tattoos))
			{
				// Coin price is compared first. A tattoo loses the coin test if it has no coin
				// price or is cheaper, and then it may still win on gold against the stored
				// winner's gold price. Example: with a winner at 400 coins and 2 gold, a tattoo at
				// -1 coins and 6 gold replaces it.
				if(tattoo.coinPrice != -1 && tattoo.coinPrice > currentTattooCoinPrice)
				{
					currentTattooUniqueId = tattoo.uniqueTag;
					currentTattooCoinPrice = tattoo.coinPrice;
					currentTattooGoldPrice = tattoo.goldPrice;
				}
				else if(tattoo.goldPrice != -1 && tattoo.goldPrice > currentTattooGoldPrice)
				{
					currentTattooUniqueId = tattoo.uniqueTag;
					currentTattooCoinPrice = tattoo.coinPrice;
					currentTattooGoldPrice = tattoo.goldPrice;
				}
			}
		}
		
		if(currentTattooUniqueId != string.Empty)
		{
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyDiscount(currentTattooUniqueId, goldDiscount, coinsDiscount);
			
			frontendAPI.PromptItem(currentTattooUniqueId);
			return true;
		}

        return false;
	}
}
