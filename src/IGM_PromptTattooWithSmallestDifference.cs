/*
 * Prompts the tattoo the player is closest to affording without yet being able to, using prices
 * after each discount and applying an optional discount on the prompt. Candidates need enough
 * stars and must not be hidden, and searchByCoins and searchByGold enable each currency. Returns
 * false when nothing qualifies or the customisation scene object is missing.
 */
using UnityEngine;

public class IGM_PromptTattooWithSmallestDifference : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;
	public bool searchByCoins = true;
	public bool searchByGold = true;

	public IGM_PromptTattooWithSmallestDifference()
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
		// These start at -int.MaxValue so an ordinary first shortfall wins its comparison.
		int currentTattooDifCoinPrice = -int.MaxValue;
		int currentTattooDifGoldPrice = -int.MaxValue;

		int discountedCoinPrice = -1;
		int discountedGoldPrice = -1;
		int newCoinDif = -int.MaxValue;
		int newGoldDif = -int.MaxValue;

		foreach(var tattoo in tattoos)
		{
			// Only the star count and the hidden flag filter candidates here.
			if(totalStars >= tattoo.starPrice
				&& !tattoo.hidden)
			{
				discountedCoinPrice = IGMUtils.GetDiscountedPrice(tattoo.coinPrice, coinsDiscount);
				discountedGoldPrice = IGMUtils.GetDiscountedPrice(tattoo.goldPrice, goldDiscount);
				newCoinDif = currentCoins - discountedCoinPrice;
				newGoldDif = currentGold - discountedGoldPrice;

				// A tattoo counts only while the player is short of its price (a difference below
				// 0), and the smallest shortfall wins. Example: 120 gold against prices of 150 and
				// 400 gives -30 and -280, so the 150 tattoo is kept.
				if(searchByCoins && discountedCoinPrice != -1 && newCoinDif > currentTattooDifCoinPrice
				   && newCoinDif < 0)
				{
					currentTattooUniqueId = tattoo.uniqueTag;
					currentTattooDifCoinPrice = newCoinDif;
					currentTattooDifGoldPrice = newGoldDif;
				}
				else if(searchByGold && discountedGoldPrice != -1 && newGoldDif > currentTattooDifGoldPrice
				   		&& newGoldDif < 0)
				{
					currentTattooUniqueId = tattoo.uniqueTag;
					currentTattooDifCoinPrice = newCoinDif;
					currentTattooDifGoldPrice = newGoldDif;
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
