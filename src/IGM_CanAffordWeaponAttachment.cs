using UnityEngine;

/// <summary>
/// True if any unowned attachment for the equipped weapon's current config level fits coins or gold
/// after discounts.
/// </summary>
public class IGM_CanAffordWeaponAttachment : IGMConditionEvent
{
	public float coinsDiscount = 0.0f;
	public float goldDiscount = 0.0f;

	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		//check the current weapon config level. Then check if there's an affordable attachment for the current config level
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		
		string weaponTag = persistentInstance.GetEquippedWeaponTag();
		int configLevel = persistentInstance.GetEquippedWeaponConfigLevel();
		CustomisationMgr.WeaponType weaponType;
		int coins = persistentInstance.GetCurrentCoins();
		int gold = persistentInstance.GetCurrentGold();
		
		int currCoinPrice = -1;
		int currGoldPrice = -1;
		bool hasAffordableAttachment = false;
		customisationMgr.FindWeaponType(weaponTag, out weaponType);
		
		//default config, use the default attachment list on the weapon type
		if (configLevel == 1) {
			foreach (var currAttachment in weaponType.attachments) {
				// Ownership is stored by zero-based index, so config level 1 is checked at index
				// 0.
				if (persistentInstance.IsWeaponAttachmentOwned( weaponTag, configLevel - 1, currAttachment.uniqueTag )) {
					continue;
				}
				
				currCoinPrice = IGMUtils.GetDiscountedPrice(currAttachment.coinPrice, coinsDiscount);
				currGoldPrice = IGMUtils.GetDiscountedPrice(currAttachment.goldPrice, goldDiscount);
				
				// Gold is only considered when the coin price is -1 or too high.
				if (currCoinPrice != -1 && currCoinPrice <= coins) {
					hasAffordableAttachment = true;
				} else if (currGoldPrice != -1 && currGoldPrice <= gold) {
					hasAffordableAttachment = true;
				}
			}
		} else {
			foreach (var currUpgrade in weaponType.upgrades) {
				if (currUpgrade.level != configLevel) {
					continue;
				}

				foreach (var currAttachment in currUpgrade.attachments) {
					// Ownership is checked at configLevel - 1, matching the zero-based index used
					// for level 1.
					if (persistentInstance.IsWeaponAttachmentOwned( weaponTag, configLevel - 1, currAttachment.uniqueTag )) {
						continue;
					}
					
					currCoinPrice = IGMUtils.GetDiscountedPrice(currAttachment.coinPrice, coinsDiscount);
					currGoldPrice = IGMUtils.GetDiscountedPrice(currAttachment.goldPrice, goldDiscount);
					
					if (currCoinPrice != -1 && currCoinPrice <= coins) {
						hasAffordableAttachment = true;
					} else if (currGoldPrice != -1 && currGoldPrice <= gold) {
						hasAffordableAttachment = true;
					}
				}
			}
		}
		
		return hasAffordableAttachment;
	}
}
