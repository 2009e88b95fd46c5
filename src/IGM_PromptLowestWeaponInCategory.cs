/*
 * Finds the first unowned, star-unlocked purchase step of the weapon type whose tag equals
 * weaponCategory and opens its shop prompt, with an optional discount. Steps are checked in order:
 * the base first, then each upgrade, so the first qualifying level wins. Returns false when the
 * customisation scene object is absent or no step qualifies.
 */
using UnityEngine;

public class IGM_PromptLowestWeaponInCategory : IGMActionEvent
{
	public string weaponCategory;
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptLowestWeaponInCategory()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
        if ( cObject == null ) return false;

		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral( );
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance( );
		FrontendWeaponsMediator frontendAPI = FrontendWeaponsMediator.GetFromCustomisationCentral( );
		
		int totalStars = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount( );
		
		string currentWeaponTag = string.Empty;
		int currentLevel = -1;

		foreach(var weaponType in customisationMgr.allWeaponTypes){
			if(weaponType.uniqueTag != weaponCategory){
				continue;
            }

			// Level 0 is the base, and the counter is raised before each upgrade, so the first
			// upgrade is level 1. Example: with the base and upgrade 1 owned, and upgrade 2
			// unlocked and unowned, the result is level 2.
			int level = 0;

			// check the base
			if(weaponType.starPrice <= totalStars){
				if(weaponType.coinPrice != -1){
					if(!customisationPlayer.IsWeaponUpgradeOwned(weaponType.uniqueTag, 0)){
						currentWeaponTag = weaponType.uniqueTag;
						currentLevel = 0;
						break;
					}	
				}
				else if(weaponType.goldPrice != -1){
					if(!customisationPlayer.IsWeaponUpgradeOwned(weaponType.uniqueTag, 0)){
						currentWeaponTag = weaponType.uniqueTag;
						currentLevel = 0;
						break;
					}
				}
			}

			foreach(var upgrade in weaponType.upgrades){
				level++;

				if(upgrade.starPrice <= totalStars){					
					if(upgrade.coinPrice != -1){
						if(!customisationPlayer.IsWeaponUpgradeOwned(weaponType.uniqueTag, level)){
							currentWeaponTag = weaponType.uniqueTag;
							currentLevel = level;
							// This break leaves only the upgrade loop. The outer loop goes on, but
							// only entries tagged weaponCategory pass its filter.
							break;
						}
					}
					else if(upgrade.goldPrice != -1){
						if(!customisationPlayer.IsWeaponUpgradeOwned(weaponType.uniqueTag, level)){
							currentWeaponTag = weaponType.uniqueTag;
							currentLevel = level;
							break;
						}
					}
				}
			}
        }
		
		if(currentWeaponTag != string.Empty && currentLevel != -1)
		{
			// The discount is applied only when both amounts are nonzero.
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyDiscount(currentWeaponTag, currentLevel, coinsDiscount, goldDiscount);
			
			frontendAPI.PromptItem(currentWeaponTag, currentLevel, false);
			return true;
		}

        return false;
	}
}
