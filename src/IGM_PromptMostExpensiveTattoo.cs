/*
 * Opens a prompt for the costliest tattoo the player can afford, with an optional discount, and
 * returns false when none qualifies or the customisation scene object is missing. A tattoo
 * qualifies when enough stars are earned, it is neither hidden nor owned, and its coin or gold
 * price is within the balance.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveTattoo : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptMostExpensiveTattoo()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
        if ( cObject == null ) return false;

		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance( );
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral( );
		FrontendGearMediator frontendAPI = FrontendGearMediator.GetFromCustomisationCentral( );
		
		int currentCoins = customisationPlayer.GetCurrentCoins( );
		int currentGold = customisationPlayer.GetCurrentGold( );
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
				// Coins take priority, and a price equal to the balance is accepted. The gold
				// branch compares with the stored winner's gold price, which a coin winner also
				// sets.
				if(tattoo.coinPrice != -1 && tattoo.coinPrice <= currentCoins
					&& tattoo.coinPrice > currentTattooCoinPrice)
				{
					currentTattooUniqueId = tattoo.uniqueTag;
					currentTattooCoinPrice = tattoo.coinPrice;
					currentTattooGoldPrice = tattoo.goldPrice;
				}
				else if(tattoo.goldPrice != -1 && tattoo.goldPrice <= currentGold
						&& tattoo.goldPrice > currentTattooGoldPrice)
				{
					currentTattooUniqueId = tattoo.uniqueTag;
					currentTattooCoinPrice = tattoo.coinPrice;
					currentTattooGoldPrice = tattoo.goldPrice;
				}
			}
		}
		
		if(currentTattooUniqueId != string.Empty)
		{
			// Both discounts must be nonzero, and gold is passed first.
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyDiscount(currentTattooUniqueId, goldDiscount, coinsDiscount);
			
			frontendAPI.PromptItem(currentTattooUniqueId);
			return true;
		}

        return false;
	}
}
