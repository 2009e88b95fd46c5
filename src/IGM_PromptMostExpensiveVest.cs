/*
 * Prompts the most expensive clothing item the player can pay for, with an optional discount. An
 * item qualifies when it is unowned and enough stars are earned, and the method returns false if
 * none qualifies or the customisation scene object is missing.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveVest : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptMostExpensiveVest()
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
		int currentVestCoinPrice = -1;
		int currentVestGoldPrice = -1;
		foreach(var vest in vests)
		{
			if(!customisationPlayer.IsGearOwned(vest.uniqueTag, CustomisationPlayer.GearType.Clothing)
			   && totalStars >= vest.starPrice)
			{
				// The balance test is strict here: with 500 coins, a vest priced at 500 is not
				// affordable in coins, though it may still qualify on gold. The gold branch runs
				// only when the coin test fails, and it compares with the stored winner's gold
				// price.
				if(vest.coinPrice != -1 && vest.coinPrice < currentCoins
				   && vest.coinPrice > currentVestCoinPrice)
				{
					currentVestUniqueId = vest.uniqueTag;
					currentVestCoinPrice = vest.coinPrice;
					currentVestGoldPrice = vest.goldPrice;
				}
				else if(vest.goldPrice != -1 && vest.goldPrice < currentGold
						&& vest.goldPrice > currentVestGoldPrice)
				{
					currentVestUniqueId = vest.uniqueTag;
					currentVestCoinPrice = vest.coinPrice;
					currentVestGoldPrice = vest.goldPrice;
				}
			}
		}
		
		if(currentVestUniqueId != string.Empty)
		{
			// Applied only if both discounts are nonzero.
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyDiscount(currentVestUniqueId, goldDiscount, coinsDiscount);
			
			frontendAPI.PromptItem(currentVestUniqueId);
			return true;
		}

        return false;
	}
}
