using UnityEngine;

/// <summary>
/// Checks the configured weapon level against both currencies at once after discounts.
/// </summary>
public class IGM_CanAffordWeapon : IGMConditionEvent
{
	public string weaponUniqueTag;
	public int weaponLevel = 0;
	public float coinsDiscount = 0.0f;
	public float goldDiscount = 0.0f;
	
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.WeaponType weaponType;
		int currentCoin = -1;
		int currentGold = -1;
		customisationMgr.FindWeaponType( weaponUniqueTag, out weaponType );
		
		// Level 0 is the base weapon; other levels match an upgrade whose level minus one equals
		// weaponLevel, so upgrade level 3 is weaponLevel 2.
		if (weaponLevel == 0) {
			currentCoin = IGMUtils.GetDiscountedPrice( weaponType.coinPrice, coinsDiscount );
			currentGold = IGMUtils.GetDiscountedPrice( weaponType.goldPrice, goldDiscount );
		} else {
			foreach (var currWeapon in weaponType.upgrades) {
				if (currWeapon.level - 1 == weaponLevel) {
					currentCoin = IGMUtils.GetDiscountedPrice(currWeapon.coinPrice, coinsDiscount);
					currentGold = IGMUtils.GetDiscountedPrice(currWeapon.goldPrice, goldDiscount);
				}
			}
		}
		
		// Both prices must fit the wallet together, unlike the either-currency checks elsewhere.
		return currentCoin <= persistentInstance.GetCurrentCoins() && currentGold <= persistentInstance.GetCurrentGold();
	}
}
