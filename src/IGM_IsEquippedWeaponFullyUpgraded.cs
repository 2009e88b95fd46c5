using UnityEngine;

/// <summary>
/// True when every attachment for the equipped weapon's current config level is owned; an empty
/// list stays true.
/// </summary>
public class IGM_IsEquippedWeaponFullyUpgraded : IGMConditionEvent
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
		int configLevel = persistentInstance.GetEquippedWeaponConfigLevel();
		CustomisationMgr.WeaponType weaponType;
		bool isFullyUpgraded = true;
		customisationMgr.FindWeaponType(weaponTag, out weaponType);
		
		//default config, use the default attachment list on the weapon type
		if (configLevel == 1) {
			foreach (var currAttachment in weaponType.attachments) {
				// Attachment ownership uses a zero-based index, so config level 1 is stored at
				// index 0.
				if (!persistentInstance.IsWeaponAttachmentOwned(weaponTag, configLevel - 1, currAttachment.uniqueTag)) {
					isFullyUpgraded = false;
				}
			}
		} else {
			foreach (var currUpgrade in weaponType.upgrades) {
				if (currUpgrade.level != configLevel) {
					continue;
				}

				foreach (var currAttachment in currUpgrade.attachments) {
					if (!persistentInstance.IsWeaponAttachmentOwned(weaponTag, configLevel - 1, currAttachment.uniqueTag)) {
						isFullyUpgraded = false;
					}
				}
			}
		}
		
		return isFullyUpgraded;
	}
}
