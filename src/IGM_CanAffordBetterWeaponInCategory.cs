using UnityEngine;

/// <summary>
/// True if any unowned, star-unlocked base or upgrade in the named category is affordable after
/// discounts.
/// </summary>
public class IGM_CanAffordBetterWeaponInCategory : IGMConditionEvent
{
	public string weaponCategory;
	public float coinsDiscount = 0.0f;
	public float goldDiscount = 0.0f;
	
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		FrontendWeaponsMediator weaponsMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		
		int coins = persistentInstance.GetCurrentCoins();
		int gold = persistentInstance.GetCurrentGold();
		int totalStars = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();
		int level = 0;
		int bestLevel = -1;
		
		int prevCoin = -1;
		int prevGold = -1;
		int discountedCoin;
		int discountedGold;
		
		foreach (var currType in customisationMgr.allWeaponTypes) {
			if (currType.uniqueTag != weaponCategory) {
				continue;
			}
			
			//show the base weapon first of course
			if (currType.starPrice <= totalStars) {
				discountedCoin = IGMUtils.GetDiscountedPrice( currType.coinPrice, coinsDiscount );
				discountedGold = IGMUtils.GetDiscountedPrice( currType.goldPrice, goldDiscount );
				if (discountedCoin > prevCoin && discountedCoin <= coins) {
					if (!persistentInstance.IsWeaponUpgradeOwned(currType.uniqueTag, 0)) {
						bestLevel = 0;
						prevCoin = discountedCoin;
						prevGold = discountedGold;
					}
				} else if (discountedGold > prevGold && discountedGold <= gold) {
					if (!persistentInstance.IsWeaponUpgradeOwned(currType.uniqueTag, 0)) {
						bestLevel = 0;
						prevCoin = discountedCoin;
						prevGold = discountedGold;
					}
				}
			}
			
			//then we show the upgrades weapon
			foreach (var currUpgrade in currType.upgrades) {
				// The counter runs across the upgrades, so the first upgrade is level 1. It is not
				// reset per type.
				level++;
				
				if (currUpgrade.starPrice <= totalStars) {
					discountedCoin = IGMUtils.GetDiscountedPrice( currUpgrade.coinPrice, coinsDiscount );
					discountedGold = IGMUtils.GetDiscountedPrice( currUpgrade.goldPrice, goldDiscount );
					if (discountedCoin > prevCoin && discountedCoin <= coins) {
						if (!persistentInstance.IsWeaponUpgradeOwned(currType.uniqueTag, level)) {
							bestLevel = level;
							prevCoin = discountedCoin;
							prevGold = discountedGold;
						}
					} 
					
					if (discountedGold > prevGold && discountedGold <= gold) {
						if (!persistentInstance.IsWeaponUpgradeOwned(currType.uniqueTag, level)) {
							bestLevel = level;
							prevCoin = discountedCoin;
							prevGold = discountedGold;
						}
					}
				}
			}
		}
		
		// Any affordable candidate is enough; bestLevel is only used as a found flag.
		if (bestLevel != -1) {
			return true;
		}
		
		return false;
	}
}
