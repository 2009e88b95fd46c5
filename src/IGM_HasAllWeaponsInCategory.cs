using UnityEngine;

public class IGM_HasAllWeaponsInCategory : IGMConditionEvent
{
	public string weaponCategory;
	
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		
		CustomisationMgr.WeaponType weaponType;
		customisationMgr.FindWeaponType( weaponCategory, out weaponType );
		
		// Check all levels
		int ownedUpgrades = 0;
		// The base weapon occupies index 0, so two upgrades give three ownership slots, 0 to 2.
		int totalUpgrades = weaponType.upgrades.Count + 1;//base + upgrades
		for (int x = 0; x < totalUpgrades; ++x) {
			if (persistentInstance.IsWeaponUpgradeOwned(weaponType.uniqueTag, x)) {
				ownedUpgrades++;
			}
		}
		
		return ownedUpgrades == totalUpgrades;
	}
}
