using System;
using System.Collections.Generic;

public class IGM_CanAffordAmmo : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		string weaponTag = persistentInstance.GetEquippedWeaponTag();
		// Ammo entries store weapon names in upper case, so the tag is upper-cased before
		// matching.
		string weaponUpper = weaponTag.ToUpper();
		int weaponLevel = persistentInstance.GetEquippedWeaponLevel();
		List<CustomisationMgr.AmmoItem> allAmmo = customisationMgr.allAmmoItems;
		int coins = persistentInstance.GetCurrentCoins();
		
		//get the ammo config level here
		CustomisationMgr.WeaponType weapon = persistentInstance.GetEquippedWeaponResource();
		// Maps the owned upgrade index to its config level: level 2 reads upgrades[1].level. Zero
		// or less maps to level 1.
		if (weaponLevel > 0) {
			int index = weaponLevel - 1;
			if (index < weapon.upgrades.Count) {
				weaponLevel = weapon.upgrades[index].level;
			}
		} else {
			weaponLevel = 1;
		}
		
		foreach (var currAmmo in allAmmo) {
			// The first ammo entry matching both the weapon name and the level decides; no match
			// gives false.
			if (currAmmo.weaponName == weaponUpper && currAmmo.level == weaponLevel) {
				UnityEngine.Debug.Log("Ammo price: " + currAmmo.coinPrice);
				//I'm using the coin price, because there's no gold price on the smart bomb.
				return currAmmo.coinPrice <= coins;
			}
		}
		
		return false;
	}
}
