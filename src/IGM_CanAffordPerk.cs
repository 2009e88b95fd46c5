using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// True when at least one purchasable perk fits the player's coins or gold after the configured
/// discounts.
/// </summary>
public class IGM_CanAffordPerk : IGMConditionEvent
{
	public float coinsDiscount = 0.0f;
	public float goldDiscount = 0.0f;
	public bool permanentPerksOnly = false;
	public bool searchByCoins = true;
	public bool searchByGold = true;
	
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		FrontendConsumablesMediator consumablesMediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
		
		List<CustomisationMgr.ConsumableGroup> permanentConsumables = customisationMgr.FindAllPermanentConsumables();
		//perks
		int coins = persistentInstance.GetCurrentCoins();
		int gold = persistentInstance.GetCurrentGold();
		string bestPerk = string.Empty;
		int currCoin = -1;
		int currGold = -1;
		int discountedCoin = -1;
		int discountedGold = -1;
		foreach (var currPerkGroup in permanentConsumables) {
			foreach (var currPerk in currPerkGroup.consumables) {
				// A perk counts as permanent only when all three lifetimes are zero; for example,
				// lifetimeWaves of 3 skips it.
				if (permanentPerksOnly && (currPerk.lifetimeFloors != 0 || currPerk.lifetimeMinutes != 0 || currPerk.lifetimeWaves != 0)) {
					continue;
				}
				
				if (persistentInstance.CanItemBeBought(currPerkGroup.effect, currPerk)) {
					//stamina perk does not count
					if (currPerkGroup.effect == CustomisationMgr.ConsumedEffect.Stamina) {
						continue;
					}
					
					// A discounted price of -1 is never compared against the wallet, in either
					// currency.
					discountedCoin = IGMUtils.GetDiscountedPrice( currPerk.coinPrice, coinsDiscount );
					discountedGold = IGMUtils.GetDiscountedPrice( currPerk.goldPrice, goldDiscount );
					if (searchByCoins && discountedCoin != -1) {
						if (discountedCoin <= coins) {
							//if there's a better candidate on this page
							if (discountedCoin > currCoin) {
								bestPerk = currPerk.uniqueTag;
								currCoin = discountedCoin;
								currGold = discountedGold;
							}
						}
					}
					
					if (searchByGold && discountedGold != -1) {
						if (discountedGold <= gold) {
							//if there's a better candidate on this page
							if (discountedGold > currGold) {
								bestPerk = currPerk.uniqueTag;
								currCoin = discountedCoin;
								currGold = discountedGold;
							}
						}
					}
				}
			}
		}
		
		// Any candidate found makes this true; which perk won does not affect the answer.
		if (bestPerk != string.Empty) {
			return true;
		}
		
		return false;
	}
}
