using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// True on the first unowned clothing item affordable in coins or gold after discounts.
/// </summary>
public class IGM_CanAffordVest : IGMConditionEvent
{
	public bool searchByCoins = true;
	public bool searchByGold = true;
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		
		//Clothes
		int coins = persistentInstance.GetCurrentCoins();
		int gold = persistentInstance.GetCurrentGold();
		
		int discountedCoin = -1;
		int discountedGold = -1;
		
		List<CustomisationMgr.GearItem> gear = customisationMgr.GetAllGearOfType( CustomisationPlayer.GearType.Clothing );
		foreach (var currGear in gear) {
			if (!persistentInstance.IsGearOwned(currGear.uniqueTag, CustomisationPlayer.GearType.Clothing)) {
				// A price of -1 is skipped for that currency, so only the other currency can make
				// the item affordable.
				discountedCoin = IGMUtils.GetDiscountedPrice( currGear.coinPrice, coinsDiscount );
				discountedGold = IGMUtils.GetDiscountedPrice( currGear.goldPrice, goldDiscount );
				
				if (searchByCoins && discountedCoin != -1) {
					if (discountedCoin <= coins) {
						// Returns early, because any single affordable item settles the answer.
						return true;
					}
				}
				
				if (searchByGold && discountedGold != -1) {
					if (discountedGold <= gold) {
						return true;
					}
				}
			}
		}
		
		return false;
	}
}
