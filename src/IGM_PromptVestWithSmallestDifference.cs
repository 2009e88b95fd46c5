/*
 * Prompts the unowned, star-unlocked clothing item the player is closest to affording but cannot
 * yet buy, with an optional discount. Prices are reduced by each discount before balance minus
 * price is compared, and searchByCoins and searchByGold turn each currency's search on or off.
 * Returns false when nothing qualifies or the customisation scene object is missing.
 */
using UnityEngine;

public class IGM_PromptVestWithSmallestDifference : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;
	public bool searchByCoins = true;
	public bool searchByGold = true;

	public IGM_PromptVestWithSmallestDifference()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
        if ( cObject == null ) return false;

		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral( );
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance( );
		FrontendGearMediator frontendAPI = FrontendGearMediator.GetFromCustomisationCentral( );
		
		int currentCoins = customisationPlayer.GetCurrentCoins( );
		int currentGold = customisationPlayer.GetCurrentGold( );
		int totalStars = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount( );
		
		var vests = customisationMgr.GetAllGearOfType( CustomisationPlayer.GearType.Clothing );

		string currentVestUniqueId = string.Empty;
		// Seeded at -int.MaxValue so an ordinary shortfall beats them on the first comparison.
		int currentVestDifCoinPrice = -int.MaxValue;
		int currentVestDifGoldPrice = -int.MaxValue;

		int discountedCoinPrice = -1;
		int discountedGoldPrice = -1;
		int newCoinDif = -int.MaxValue;
		int newGoldDif = -int.MaxValue;

		foreach(var vest in vests)
		{
			if(!customisationPlayer.IsGearOwned(vest.uniqueTag, CustomisationPlayer.GearType.Clothing)
			   && totalStars >= vest.starPrice)
			{
				discountedCoinPrice = IGMUtils.GetDiscountedPrice(vest.coinPrice, coinsDiscount);
				discountedGoldPrice = IGMUtils.GetDiscountedPrice(vest.goldPrice, goldDiscount);
				newCoinDif = currentCoins - discountedCoinPrice;
				newGoldDif = currentGold - discountedGoldPrice;
				
				// Only negative differences qualify, and the one closest to zero is kept. Coins
				// come first, and a gold match compares with the stored winner's gold difference.
				// Example: 1000 coins against prices of 1100 and 1600 gives -100 and -600, so the
				// 1100 item is kept.
				if(searchByCoins && discountedCoinPrice != -1 && newCoinDif > currentVestDifCoinPrice
				   && newCoinDif < 0)
				{
					currentVestUniqueId = vest.uniqueTag;
					currentVestDifCoinPrice = newCoinDif;
					currentVestDifGoldPrice = newGoldDif;
				}
				else if(searchByGold && discountedGoldPrice != -1 && newGoldDif > currentVestDifGoldPrice
				   		&& newGoldDif < 0)
				{
					currentVestUniqueId = vest.uniqueTag;
					currentVestDifCoinPrice = newCoinDif;
					currentVestDifGoldPrice = newGoldDif;
				}
			}
		}
		
		if(currentVestUniqueId != string.Empty)
		{
			// The search used each discount on its own, but ApplyDiscount needs both to be
			// nonzero.
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyDiscount(currentVestUniqueId, goldDiscount, coinsDiscount);
			
			frontendAPI.PromptItem(currentVestUniqueId);
			return true;
		}

        return false;
	}
}
