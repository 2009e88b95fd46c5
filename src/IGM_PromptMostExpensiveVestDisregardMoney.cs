/*
 * Prompts the highest-priced unowned, star-unlocked clothing item regardless of the player's
 * balance, with an optional discount. Returns false if no item qualifies or the customisation
 * scene object is missing.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveVestDisregardMoney : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptMostExpensiveVestDisregardMoney()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
        if ( cObject == null ) return false;

		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral( );
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance( );
		FrontendGearMediator frontendAPI = FrontendGearMediator.GetFromCustomisationCentral( );
		
		int totalStars = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount( );
		
		var vests = customisationMgr.GetAllGearOfType( CustomisationPlayer.GearType.Clothing );

		string currentVestUniqueId = string.Empty;
		int currentVestCoinPrice = -1;
		int currentVestGoldPrice = -1;
		foreach(var vest in vests)
		{
			if(!customisationPlayer.IsGearOwned(vest.uniqueTag, CustomisationPlayer.GearType.Clothing)
			   && totalStars >= vest.starPrice)
			{
				// Coins are compared first. An item without a higher coin price can still replace
				// the winner by out-pricing its stored gold price. Example: with a winner at 300
				// coins and -1 gold, an item at -1 coins and 4 gold wins, since 4 exceeds -1.
				if(vest.coinPrice != -1 && vest.coinPrice > currentVestCoinPrice)
				{
					currentVestUniqueId = vest.uniqueTag;
					currentVestCoinPrice = vest.coinPrice;
					currentVestGoldPrice = vest.goldPrice;
				}
				else if(vest.goldPrice != -1 && vest.goldPrice > currentVestGoldPrice)
				{
					currentVestUniqueId = vest.uniqueTag;
					currentVestCoinPrice = vest.coinPrice;
					currentVestGoldPrice = vest.goldPrice;
				}
			}
		}
		
		if(currentVestUniqueId != string.Empty)
		{
			// Both discount amounts must be nonzero, and gold goes first.
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyDiscount(currentVestUniqueId, goldDiscount, coinsDiscount);
			
			frontendAPI.PromptItem(currentVestUniqueId);
			return true;
		}

        return false;
	}
}
