using UnityEngine;

/// <summary>
/// True if some unowned, star-unlocked weapon or upgrade is affordable and costs more than the
/// equipped configuration.
/// </summary>
public class IGM_CanBuyBetterWeapon : IGMConditionEvent
{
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
		string equippedWeaponTag = persistentInstance.GetEquippedWeaponTag();
		int configLevel = persistentInstance.GetEquippedWeaponConfigLevel();
		
		// With no weapon equipped these stay 0, so any positive price counts as better.
		int equippedCoins = 0;
		int equippedGold = 0;
		if (equippedWeaponTag != string.Empty) {
			CustomisationMgr.WeaponType type;
			customisationMgr.FindWeaponType(equippedWeaponTag, out type);
			GetPrices(type, configLevel, out equippedCoins, out equippedGold);
		} 
		
		string uniqueTag = string.Empty;
		int level = -1;
		int prevCoin = -1;
		int prevGold = -1;
		
		int discountedCoin;
		int discountedGold;
		
		foreach (var currType in customisationMgr.allWeaponTypes) {
			// The upgrade counter restarts for each weapon type, so level 1 is always that type's
			// first upgrade.
			int leveling = 0;
			
			//show the base weapon first of course
			if (currType.starPrice <= totalStars) {
				discountedCoin = IGMUtils.GetDiscountedPrice( currType.coinPrice, coinsDiscount );
				discountedGold = IGMUtils.GetDiscountedPrice( currType.goldPrice, goldDiscount );
				// A candidate must be priced, pricier than the equipped item and the best so far,
				// and affordable. Example: equipped 500, coins 800, price 600 qualifies.
				if (discountedCoin != -1 && discountedCoin > equippedCoins && discountedCoin > prevCoin && discountedCoin <= coins) {
					if (!persistentInstance.IsWeaponUpgradeOwned(currType.uniqueTag, 0)) {
						uniqueTag = currType.uniqueTag;
						level = 0;
						prevCoin = discountedCoin;
						prevGold = discountedGold;
					}
				} else if (discountedGold != -1 && discountedGold > equippedGold && discountedGold > prevGold && discountedGold <= gold) {
					if (!persistentInstance.IsWeaponUpgradeOwned(currType.uniqueTag, 0)) {
						uniqueTag = currType.uniqueTag;
						level = 0;
						prevCoin = discountedCoin;
						prevGold = discountedGold;
					}
				}
			}
			
			//then we show the upgrades weapon
			foreach (var currUpgrade in currType.upgrades) {
				leveling++;
				
				if (currUpgrade.starPrice <= totalStars) {
					discountedCoin = IGMUtils.GetDiscountedPrice( currUpgrade.coinPrice, coinsDiscount );
					discountedGold = IGMUtils.GetDiscountedPrice( currUpgrade.goldPrice, goldDiscount );
					if (discountedCoin != -1 && discountedCoin > equippedCoins && discountedCoin > prevCoin && discountedCoin <= coins) {
						if (!persistentInstance.IsWeaponUpgradeOwned(currType.uniqueTag, leveling)) {
							uniqueTag = currType.uniqueTag;
							level = leveling;
							prevCoin = discountedCoin;
							prevGold = discountedGold;
						}
					} 
					
					// For upgrades both currencies are tested, so a gold match can override a coin
					// match.
					if (discountedGold != -1 && discountedGold > equippedGold && discountedGold > prevGold && discountedGold <= gold) {
						if (!persistentInstance.IsWeaponUpgradeOwned(currType.uniqueTag, leveling)) {
							uniqueTag = currType.uniqueTag;
							level = leveling;
							prevCoin = discountedCoin;
							prevGold = discountedGold;
						}
					}
				}
			}
		}
		
		if (uniqueTag != string.Empty && level != -1) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Config level 1 gives base prices; otherwise an upgrade whose level equals weaponLevel is
	/// used. No match leaves both at -1.
	/// </summary>
	private void GetPrices( CustomisationMgr.WeaponType type, int weaponLevel, out int coinPrice, out int goldPrice )
	{
		coinPrice = -1;
		goldPrice = -1;
		
		if (weaponLevel == 1) {
			coinPrice = type.coinPrice;
			goldPrice = type.goldPrice;
		} else {
			// If several upgrades share a level, the last one wins.
			foreach (var currWeapon in type.upgrades) {
				if (currWeapon.level == weaponLevel) {
					coinPrice = currWeapon.coinPrice;
					goldPrice = currWeapon.goldPrice;
				}
			}
		}
	}
}
