/*
 * Tracks how many charges the player's worn clothing has left, and turns the player's progress
 * state into one pipe-delimited save string kept in PlayerPrefs, which it can also read back. Vest
 * queries pair each equipped entry with the owned entry of the same tag. RegisterVestUse spends
 * one charge per worn item, removes items that reach zero and hooks level-end events, so the
 * character model is rebuilt later through RefreshCharacterGear and RegenerateGear. Save writes
 * only when isSaveDirty is set; it builds the string with BuildSaveString, encrypts it and adds a
 * marker prefix. Load reverses this: it decrypts when the marker is present and then dispatches on
 * the version prefix. Older formats chain down to ClearAll, and versions 11 and 12 are parsed
 * token by token in Load_V12, whose key names and token counts must match what BuildSaveString
 * writes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public partial class CustomisationPlayer : MonoBehaviour
{
	/// <summary>
	/// Indexes equippedTattoos directly, so an index outside its range throws instead of returning
	/// null.
	/// </summary>
	public string GetActiveTattoo(int index)
	{
		return equippedTattoos[index].uniqueTag;
	}

	/// <summary>
	/// Sets isSaveDirty so the next Save writes the lock; it round-trips through the
	/// LevelHealthLock token in BuildSaveString and Load_V12.
	/// </summary>
	public void SetLevelHealthLock()
	{
		isLevelHealthLocked = true;
		isSaveDirty = true;
	}

	/// <summary>
	/// Same as SetLevelHealthLock but clears the flag; both set isSaveDirty even when the value
	/// does not change.
	/// </summary>
	public void ClearLevelHealthLock()
	{
		isLevelHealthLocked = false;
		isSaveDirty = true;
	}

	public bool IsLevelHealthLocked()
	{
		return isLevelHealthLocked;
	}

	/// <summary>
	/// Looks up each owned clothing tag in the catalogue and counts it as armour only when its
	/// defence is above 1.0 by more than a small margin, so a defence of exactly 1.0 is not armour.
	/// Owned items missing from the catalogue are skipped, and no owned clothing gives false.
	/// </summary>
	public bool IsArmourOwned()
	{
		foreach (OwnedGearItem item in ownedClothing)
		{
			CustomisationMgr.GearItem gearItem;
			if (customisationMgr.FindGearItem(GearType.Clothing, item.uniqueTag, out gearItem))
			{
				if(gearItem.defence > 1.00001f)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the shieldProtection of the equipped item with the most charges, matched to owned
	/// entries by tag. The comparison is strict, so ties keep the first match and items with 0
	/// charges are never chosen. For example, equipped items with 2 charges (shield 10) and 5
	/// charges (shield 4) give 4, and nothing equipped gives 0.
	/// </summary>
	public int GetEquippedVestHealthCap()
	{
		int mostCharges = 0;
		int shieldProtection = 0;
		//If vest is equipped and selected.
		foreach (EquippedThing thing in equippedClothing)
		{ 
			foreach (OwnedGearItem owned in ownedClothing)
			{
				if (owned.uniqueTag == thing.uniqueTag)
				{
					if (owned.charges > mostCharges)
					{
						mostCharges = owned.charges;
						shieldProtection = owned.shieldProtection;
					}
				}
			}
		}

		return shieldProtection;
	}

	/// <summary>
	/// Uses the same matching as GetEquippedVestHealthCap but returns the highest charge count
	/// itself. It gives 0 when nothing equipped is owned or every match has 0 charges.
	/// </summary>
	public int GetEquippedVestDurability()
	{
		int mostCharges = 0;

		//If vest is equipped and selected.
		foreach (EquippedThing thing in equippedClothing)
		{ 
			foreach (OwnedGearItem owned in ownedClothing)
			{
				if (owned.uniqueTag == thing.uniqueTag)
				{
					if (owned.charges > mostCharges)
					{
						mostCharges = owned.charges;
					}
				}
			}
		}

		return mostCharges;
	}

	/// <summary>
	/// Returns the charges of the first owned clothing entry with this tag, or -1 when none
	/// matches, which keeps "not owned" apart from a real count of 0.
	/// </summary>
	public int GetSpecificVestDurability(string vestTag)
	{
		foreach (OwnedGearItem owned in ownedClothing)
		{
			if (owned.uniqueTag == vestTag)
			{
				return owned.charges;
			}
		}
		return -1;
	}

	/// <summary>
	/// Overwrites charges on every owned entry with the tag, not just the first, and does not set
	/// isSaveDirty.
	/// </summary>
	private void UpdateDurability(string clothesTag, int newDurability)
	{
		foreach (OwnedGearItem owned in ownedClothing)
		{
			if (owned.uniqueTag == clothesTag)
			{
				owned.charges = newDurability;
			}
		}
	}

	/// <summary>
	/// Rebuilds only when RefreshCharacterGear has flagged the model, then clears the flag so
	/// repeated calls do nothing.
	/// </summary>
	public void RegenerateGear()
	{
		if (isCharacterModelDirty)
		{
			ReassembleCharacter();
			isCharacterModelDirty = false;
		}
	}

	/// <summary>
	/// Unloads the equipped gear of both the frontend and the in-game character, so
	/// AssembleCharacter starts from nothing.
	/// </summary>
	public void UnloadCharacter()
	{
		UnloadCharacterEquippedGears(GetFrontendCharacterName());
		UnloadCharacterEquippedGears(GetInGameCharacterName());
	}

	/// <summary>
	/// Puts the default vest mesh on both characters under the category found for that mesh name.
	/// It does nothing when either manager singleton is missing.
	/// </summary>
	public void AssembleCharacter()
	{
		string backpackCategoryName = GetCategory(DefaultVestMeshName);
		if (CustomCharacterManager.Instance != null && CustomWeaponManager.Instance != null)
		{
			CustomCharacterManager.Instance.ConfigureElementFor(GetFrontendCharacterName(), backpackCategoryName, DefaultVestMeshName);
			CustomCharacterManager.Instance.ConfigureElementFor(GetInGameCharacterName(), backpackCategoryName, DefaultVestMeshName);
		}
	}

	private void ReassembleCharacter()
	{
		// Unloading must come first so the default vest goes onto characters whose old gear has
		// been removed.
		UnloadCharacter();
		AssembleCharacter();		
	}

	/// <summary>
	/// Only flags the model; the rebuild happens the next time RegenerateGear is called. It then
	/// removes one subscription from each of the four level events that RegisterVestUse added it
	/// to.
	/// </summary>
	private void RefreshCharacterGear()
	{
		isCharacterModelDirty = true;
		SingletonBehaviour<LevelManager>.Instance.LevelCleared -= RefreshCharacterGear;
		SingletonBehaviour<LevelManager>.Instance.LevelRestarting -= RefreshCharacterGear;
		SingletonBehaviour<LevelManager>.Instance.LevelQuit -= RefreshCharacterGear;
		SingletonBehaviour<LevelManager>.Instance.LevelFail -= RefreshCharacterGear;
	}

	/// <summary>
	/// Works in two passes. The first spends one charge on each equipped item's owned entry and
	/// collects the tags that reach zero; the second deletes those tags from both lists. Deleting
	/// only after the first pass keeps the index loops from skipping or overrunning entries.
	/// Example: an equipped vest with 1 charge drops to 0, is recorded, and leaves both
	/// ownedClothing and equippedClothing.
	/// </summary>
	private void RegisterVestUse()
	{
		List<string> removedClothesIds = new List<string>();
		for (int i = 0; i < equippedClothing.Count; ++i)
		{
			for (int k = 0; k < ownedClothing.Count; ++k)
			{
				if (ownedClothing[k].uniqueTag == equippedClothing[i].uniqueTag)
				{
					// Items already at 0 are left alone, so charges never go negative.
					if (ownedClothing[k].charges > 0)
					{
						ownedClothing[k].charges--;
						isSaveDirty = true;

						if (ownedClothing[k].charges == 0)
						{
							removedClothesIds.Add(ownedClothing[k].uniqueTag);
							isSaveDirty = true;

							// The model is not rebuilt during the level; it is flagged for rebuild
							// once the level ends in any of these four ways.
							SingletonBehaviour<LevelManager>.Instance.LevelCleared += RefreshCharacterGear;
							SingletonBehaviour<LevelManager>.Instance.LevelRestarting += RefreshCharacterGear;
							SingletonBehaviour<LevelManager>.Instance.LevelQuit += RefreshCharacterGear;
							SingletonBehaviour<LevelManager>.Instance.LevelFail += RefreshCharacterGear;
						}
					}

					// Stops at the first owned entry with the tag, so one equipped entry spends at
					// most one charge.
					break;
				}
			}
		}
		
		for (int i = 0; i < removedClothesIds.Count; ++i)
		{
			// k advances only when nothing was removed, because RemoveAt shifts the next entry
			// into slot k.
			for (int k = 0; k < ownedClothing.Count;)
			{
				if (ownedClothing[k].uniqueTag == removedClothesIds[i])
				{
					ownedClothing.RemoveAt(k);
				}
				else
				{
					++k;
				}
			}

			for (int k = 0; k < equippedClothing.Count;)
			{
				if (equippedClothing[k].uniqueTag == removedClothesIds[i])
				{
					equippedClothing.RemoveAt(k);
				}
				else
				{
					++k;
				}
			}
		}
	}

	public void RegisterEndlessPlay()
	{
		endlessSaveData.RegisterEndlessPlay();
	}
	
	public void ConsumeLevelUsageCharges()
	{
		// Spends one level's worth of charges through RegisterVestUse.
		RegisterVestUse();
	}
	
	public float GetEquippedItemsDefenseMultiplier()
	{
		// Starts at 1, so no equipped clothing or a missing manager gives a neutral multiplier.
		// Each matched item's defence multiplies in, so 1.2 and 1.5 give 1.8.
		float multiplier = 1;
		
		if(customisationMgr == null)
		{
			// Fetched lazily when the field has not been set yet.
			customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		}
		
		if (customisationMgr != null)
		{
			foreach (EquippedThing thing in equippedClothing)
			{
				foreach (OwnedGearItem owned in ownedClothing)
				{
					if (thing.uniqueTag == owned.uniqueTag)
					{
						CustomisationMgr.GearItem item;
						if (customisationMgr.FindGearItem(GearType.Clothing, owned.uniqueTag, out item))
						{
							multiplier *= item.defence;
						}
					}
				}
			}
		}
		
		return multiplier;
	}

	public float GetDojoSkillsDefenseMultiplier()
	{
		// This and the getters below forward straight to dojoSkills with no extra logic.
		return dojoSkills.GetDefenseMultiplier();
	}

	public float GetDojoSkillsAttackMultiplier()
	{
		return dojoSkills.GetAttackMultiplier();
	}

	public int GetDojoSkillsAttackDisplayValue()
	{
		return dojoSkills.GetAttackDisplayValue();
	}

	public int GetDojoSkillsDefenseDisplayValue()
	{
		return dojoSkills.GetDefenseDisplayValue();
	}

	public float GetDojoSkillsDisplayDefenseMultiplier()
	{
		return dojoSkills.GetDisplayDefenseMultiplier();
	}

	public float GetDojoSkillsDisplayAttackMultiplier()
	{
		return dojoSkills.GetDisplayAttackMultiplier();
	}

	public float GetDojoSkillsNextDefenseMultiplier()
	{
		return dojoSkills.GetNextDefenseMultiplier();
	}

	public float GetDojoSkillsNextAttackMultiplier()
	{
		return dojoSkills.GetNextAttackMultiplier();
	}

	public float GetDojoSkillsMaxDefenseMultiplier()
	{
		return dojoSkills.GetMaxDefenseMultiplierForLevel();
	}

	public float GetDojoSkillsMaxAttackMultiplier()
	{
		return dojoSkills.GetMaxAttackMultiplierForLevel();
	}

	//This is an emergency save in case we know some data has been potentially lost
	public void ForceSave()
	{
		// Goes through Save, so it still writes nothing when isSaveDirty is false.
		Save();
	}

	private void Save()
	{
		if (!isSaveDirty)
		{
			// Nothing has changed since the last write, so the string build, encryption and
			// PlayerPrefs write are all skipped.
			return;
		}

		string saveStr = BuildSaveString();

		// Encrypts the saveStr before saving.
		// When loading, it will also decrypt it.
		// This is to prevent cheating/modding of the save file. (since it's outside the app)
		string encryptedSaveStr = "Encrypted|" + SaveLoadEncryption.Encrypt(saveStr, c_superSecretKey, true);

		PlayerPrefs.SetString(CustomisationPlayerPrefKey, encryptedSaveStr);
		// The dirty flag is cleared only after the write and flush, so an exception before this
		// point leaves it set for another attempt.
		PlayerPrefs.Save();
		isSaveDirty = false;
	}

	private string BuildSaveString()
	{
		System.Text.StringBuilder saveStr = new System.Text.StringBuilder();
		// Every field is written as key|value tokens, and each later section starts with its own
		// pipe, which is why RatedApp has no trailing pipe. Load_V12 splits on '|' and consumes a
		// fixed number of tokens after each key, so any change to the counts here must be matched
		// there.
		saveStr.AppendFormat("Version|{0}|", c_currentHighestVersion);
		saveStr.AppendFormat("TimeStamp|{0}|", DateTime.UtcNow.ToString(System.Globalization.CultureInfo.InvariantCulture));
		saveStr.AppendFormat("Coins|{0}|", currentCoins);
		saveStr.AppendFormat("Gold|{0}|", currentGold);
		saveStr.AppendFormat("XP|{0}|", playerXPState.GetXPRaw());
		saveStr.AppendFormat("RatedApp|{0}", (int)playerAppRateState);

		foreach (OwnedWeapon weapon in equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedWeapons)
		{
			saveStr.AppendFormat("|Weapon|{0}", weapon.uniqueTag);
			saveStr.AppendFormat("|{0}", weapon.GetOwnedLevelsStr());
			// Load_V12 reads this token back and passes it to OwnedWeapon as the initial uses.
			saveStr.Append("|0"); // not needed for anything atm, leave as fixed value
			saveStr.AppendFormat("|{0}", weapon.GetPatternsSaveStr());
			saveStr.AppendFormat("|{0}", weapon.GetAttachmentsSaveStr());
		}
		
		foreach (OwnedGearItem clothes in equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedClothing)
		{
			// Tag and charges share one token joined by '^', for example vestA^3, which Load_V12
			// splits apart again.
			saveStr.AppendFormat("|Clothes|{0}", clothes.uniqueTag + "^" + clothes.charges);
		}

		foreach (OwnedGearItem accessory in equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedAccessories)
		{
			saveStr.AppendFormat("|Accessory|{0}", accessory.uniqueTag);
		}

		foreach (OwnedTattooItem tattoo in equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedTattoos)
		{
			// The tattoo's own save string follows straight after the tag; Load_V12 reads only the
			// tag for this key.
			saveStr.AppendFormat("|Tattoo|{0}|", tattoo.uniqueTag);
			saveStr.Append(tattoo.GetTattooSaveString());
		}

		List<IUpgrade> badPermanentUpgrades = new List<IUpgrade>();

		foreach (IUpgrade upgrade in permanentUpgrades)
		{
			// An upgrade with an empty save string cannot be written in the current form, so it is
			// held back and written later under a NotSaved key with its old-style string. Upgrades
			// whose IsSaved is false are left out.
			if (upgrade.GetSaveStr() == string.Empty)
			{
				badPermanentUpgrades.Add(upgrade);
			}
			else if (upgrade.IsSaved())
			{
				saveStr.AppendFormat("|PermanentBuff|{0}", upgrade.GetSaveStr());
			}
		}

		List<TemporaryUpgrade> badTemporaryUpgrades = new List<TemporaryUpgrade>();

		foreach (TemporaryUpgrade temp in temporaryUpgrades)
		{
			// Countdown upgrades are never written to the save.
			if (temp is CountdownUpgrade) continue;

			if (temp.upgrade.GetSaveStr() == string.Empty)
			{
				badTemporaryUpgrades.Add(temp);
			}
			else if (temp.upgrade.IsSaved())
			{
				saveStr.AppendFormat("|TemporaryBuff|{0}", temp.howLimited);
				saveStr.AppendFormat("|{0}", temp.numOfLimit);
				saveStr.AppendFormat("|{0}", temp.originalLimit);
				saveStr.AppendFormat("|{0}", temp.upgrade.GetSaveStr());
			}
		}

		List<TimeBasedUpgrade> badTimeUpgrades = new List<TimeBasedUpgrade>();

		foreach (TimeBasedUpgrade time in timeBasedUpgrades)
		{
			if (time.upgrade.GetSaveStr() == string.Empty)
			{
				badTimeUpgrades.Add(time);
			}
			else if (time.upgrade.IsSaved())
			{
				// The invariant culture keeps the date readable by the invariant DateTime.Parse in
				// Load_V12, whatever the device locale.
				saveStr.AppendFormat("|TimeBasedBuff|{0}", time.expireTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
				saveStr.AppendFormat("|{0}", time.originalMinutes);
				saveStr.AppendFormat("|{0}", time.upgrade.GetSaveStr());
			}
		}

		foreach (EquippedThing equippedAccessory in equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedAccessories)
		{
			saveStr.AppendFormat("|AccessoryWorn|{0}", equippedAccessory.uniqueTag);
			saveStr.AppendFormat("|{0}", equippedAccessory.bodyPart);
		}

		foreach (EquippedThing equippedTattoo in equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedTattoos)
		{
			saveStr.AppendFormat("|TattooWorn|{0}", equippedTattoo.uniqueTag);
			saveStr.AppendFormat("|{0}", equippedTattoo.bodyPart);
		}

		foreach (EquippedThing equippedClothes in equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedClothing)
		{
			saveStr.AppendFormat("|ClothesWorn|{0}", equippedClothes.uniqueTag);
			saveStr.AppendFormat("|{0}", equippedClothes.bodyPart);
		}

		// An empty tag means no weapon is equipped, and the section is left out.
		if (!string.IsNullOrEmpty(equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag))
		{
			saveStr.AppendFormat("|WeaponEquipped|{0}", equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag);
			saveStr.AppendFormat("|{0}", equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.level);
		}
		
		foreach (WeaponCooldown cooldown in equipmentSetContainer.GetAuthoritativeEquipmentSet().weaponCooldowns)
		{
			saveStr.AppendFormat("|WeaponCooldown|{0}", cooldown.weaponTag);
			saveStr.AppendFormat("|{0}", cooldown.level);
			saveStr.AppendFormat("|{0}", EquippedWeaponCooldownLeft);
		}

		saveStr.AppendFormat("|DojoSkills|{0}", dojoSkills.GetSaveStr());
		saveStr.AppendFormat("|LevelHealthLock|{0}", isLevelHealthLocked.ToString());
		saveStr.AppendFormat("|FirstTwentyMinutes|{0}", HasCompletedFirstTwentyMinutes);
		// The endless save data supplies the format string itself, and EndlessHighestLevel fills
		// its placeholder.
		saveStr.AppendFormat(endlessSaveData.TranslateToSaveString(), EndlessHighestLevel);

		foreach (string upgrade in foundUpgrades)
		{
			saveStr.AppendFormat("|FoundUpgrade|{0}", upgrade);
		}
		
		saveStr.AppendFormat("|InvldRcpts|{0}", InvalidReceipts);
		saveStr.AppendFormat("|VldRcpts|{0}", ValidReceipts);
		saveStr.AppendFormat("|FldRcpts|{0}", FailedReceipts);

		//below here is unused "not saved" stuff providing backwards compatability and forwards compatability

		foreach (IUpgrade upgrade in badPermanentUpgrades)
		{
			// The NotSaved keys are not among those Load_V12 reads; each entry is written only
			// when IsSaved is true, the same test the main sections apply.
			if (!upgrade.IsSaved()) continue;

			saveStr.AppendFormat("|PermanentBuffNotSaved|{0}", upgrade.GetOldStyleSaveStr());
		}

		foreach (TemporaryUpgrade temp in badTemporaryUpgrades)
		{
			if (!temp.upgrade.IsSaved()) continue;

			saveStr.AppendFormat("|TemporaryBuffNotSaved|{0}", temp.howLimited);
			saveStr.AppendFormat("|{0}", temp.numOfLimit);
			saveStr.AppendFormat("|{0}", temp.originalLimit);
			saveStr.AppendFormat("|{0}", temp.upgrade.GetOldStyleSaveStr());
		}

		foreach (TimeBasedUpgrade time in badTimeUpgrades)
		{
			if (!time.upgrade.IsSaved()) continue;

			saveStr.AppendFormat("|TimeBasedBuffNotSaved|{0}", time.expireTime);
			saveStr.AppendFormat("|{0}", time.originalMinutes);
			saveStr.AppendFormat("|{0}", time.upgrade.GetOldStyleSaveStr());
		}

		// Appended as is, with no separator added here.
		saveStr.Append(reimbursementSaveData.TranslateToSaveString());

		// Written last; when no packs have been bought the value token is empty.
		saveStr.AppendFormat("|ValuePacksBought|{0}", GetValuePacksBoughtSaveString());

		return saveStr.ToString();
	}

	/// <summary>
	/// Joins entries as key=value pairs separated by ';' and trims the trailing ';'. For example,
	/// entries 3 true and 5 false become 3=True;5=False, and no entries give an empty string.
	/// </summary>
	private string GetValuePacksBoughtSaveString()
	{
		string saveStr = string.Empty;

		foreach (var kvp in valuePacksBought)
		{
			saveStr += kvp.Key + "=" + kvp.Value.ToString() + ";";
		}

		if (saveStr.Length > 0)
		{
			saveStr = saveStr.Remove(saveStr.Length - 1, 1);
		}

		return saveStr;
	}

	private void SetValuePacksBought(string saveString)
	{
		// Empty input means no packs. Returning early avoids Split producing one empty element
		// that int.Parse would reject.
		if (string.IsNullOrEmpty(saveString)) 
		{
			return;
		}

		// Reverses GetValuePacksBoughtSaveString: 3=True;5=False splits into 3/True and 5/False,
		// and bool.Parse accepts the capitalised True and False that bool.ToString writes. Entries
		// are added to whatever valuePacksBought already holds; Load_V12 clears it before parsing.
		string[] data = saveString.Split(';');
		foreach (string element in data)
		{
			string[] elementData = element.Split('=');
			int key = int.Parse(elementData[0]);
			bool value = bool.Parse(elementData[1]);
			valuePacksBought.Add(key, value);
		}
	}
	
	private void Load()
	{
		// GetString returns an empty string for a missing key, which is treated as a fresh player
		// and gets the default set.
		string saveStr = PlayerPrefs.GetString(CustomisationPlayerPrefKey);

		if (string.IsNullOrEmpty(saveStr))
		{
			LoadAndEquipDefaultCustomisationSet();
			return;
		}
		
		// If saveStr is not empty, check for encrypted prefix.
		// If it exists, we need to decrypt the data before parsing it.
		if (saveStr.StartsWith("Encrypted|"))
		{
			try
			{
				// Cut the "Encrypted|" off the encrypted save string
				string saveStrPayload = saveStr.Substring("Encrypted|".Length);

				// Decrypt it
				saveStr = SaveLoadEncryption.Decrypt(saveStrPayload, c_superSecretKey, true);

				Debug.Log("**************** Decrypted CustomisationPlayer's Data ****************");
			}
			catch (CryptographicException e)
			{
				// This is to catch any malformed/malicious save files.
				// We don't want the client/player to know that cheating/modding of save files is
				// prevented here. Send them to the default save instead of erroring out.
				Debug.LogError("Unable to decrypt save data, reverting to defaults");
				Debug.LogException(e);
				LoadAndEquipDefaultCustomisationSet();
				// Returning here skips the version dispatch, so the player continues with the
				// default set.
				return;
			}
		}

		// Each prefix includes the trailing pipe, so Version|1| does not match a Version|13|
		// string. A string without the Encrypted| marker reaches this point unchanged, and one
		// matching none of these prefixes changes nothing.
		if (saveStr.StartsWith("Version|13|"))
		{
			Load_V13(saveStr);
		}
		else if (saveStr.StartsWith("Version|12|"))
		{
			Load_V12(saveStr);
		}
		else if (saveStr.StartsWith("Version|11|"))
		{
			Load_V11(saveStr);
		}
		else if (saveStr.StartsWith("Version|10|"))
		{
			Load_V10(saveStr);
		}
		else if (saveStr.StartsWith("Version|9|"))
		{
			Load_V9(saveStr);
		}
		else if (saveStr.StartsWith("Version|8|"))
		{
			Load_V8(saveStr);
		}
		else if (saveStr.StartsWith("Version|7|"))
		{
			Load_V7(saveStr);
		}
		else if (saveStr.StartsWith("Version|6|"))
		{
			Load_V6(saveStr);
		}
		else if (saveStr.StartsWith("Version|1|"))
		{
			Load_V1(saveStr);
		}
		else if (saveStr.StartsWith("Version|2|"))
		{
			Load_V2(saveStr);
		}
		else if (saveStr.StartsWith("Version|3|"))
		{
			// Version 3 data is discarded outright.
			ClearAll();
		}
		else if (saveStr.StartsWith("Version|4|"))
		{
			Load_V4(saveStr);
		}
		else if (saveStr.StartsWith("Version|5|"))
		{
			Load_V5(saveStr);
		}
	}

	private void Load_V1(string loadStr)
	{
		// Versions 1 to 7 each hand on to the next loader until Load_V8 clears all state. For
		// example, a version 5 save runs V5, V6, V7 and V8 and ends in ClearAll.
		Load_V2(loadStr);
	}

	private void Load_V2(string loadStr)
	{
		Load_V4(loadStr);
	}

	private void Load_V4(string loadStr)
	{
		Load_V5(loadStr);
	}

	private void Load_V5(string loadStr)
	{
		Load_V6(loadStr);
	}

	private void Load_V6(string loadStr)
	{
		Load_V7(loadStr);
	}

	private void Load_V7(string loadStr)
	{
		Load_V8(loadStr);
	}

	private void Load_V8(string loadStr)
	{
		ClearAll();
	}
	
	private void Load_V9(string loadStr)
	{
		// Version 9 forwards to Load_V10, which also discards everything.
		Load_V10(loadStr);
	}

	private void Load_V10(string loadStr)
	{
		ClearAll();
	}

	private void Load_V11(string loadStr)
	{
		// Version 11 is read by the same parser as version 12, and the version token steers the
		// format differences.
		Load_V12(loadStr);
	}

	private void Load_V12(string loadStr)
	{
		// Every collection is emptied first so the load replaces state instead of merging into it.
		// Single-value fields such as coins keep their old values when their key is absent.
		equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedWeapons.Clear();
		equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedClothing.Clear();
		equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedAccessories.Clear();
		equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedTattoos.Clear();
		equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.Clear();
		equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedAccessories.Clear();
		equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedTattoos.Clear();
		equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedClothing.Clear();
		temporaryUpgrades.Clear();
		timeBasedUpgrades.Clear();
		permanentUpgrades.Clear();
		foundUpgrades.Clear();
		equipmentSetContainer.GetAuthoritativeEquipmentSet().weaponCooldowns.Clear();
		dojoSkills.Clear();
		valuePacksBought.Clear();
		
		// BuildSaveString always writes Version first, so this is set before the worn-item cases
		// below compare against it.
		int version = -1;
		DateTime timestamp = DateTime.MinValue;

		string[] tokens = loadStr.Split('|');

		// Each case reads the tokens after its key and adds their count to i, and the loop's own
		// ++i then moves past the key. Tokens that match no case are passed over one at a time.
		for (int i = 0, n = tokens.Length; i < n; ++i)
		{
			switch (tokens[i])
			{
				case "Version":
					version = int.Parse(tokens[i + 1]);
					i += 1;
					break;
				
				case "TimeStamp":
					timestamp = DateTime.Parse(tokens[i + 1], System.Globalization.CultureInfo.InvariantCulture);
					i += 1;
					break;
				
				case "Coins":
					currentCoins = int.Parse(tokens[i + 1]);
					i += 1;
					break;
				
				case "Gold":
					currentGold = int.Parse(tokens[i + 1]);
					i += 1;
					break;
					
				case "XP":
					int tempXP = int.Parse(tokens[i + 1]);
					// A negative XP value is ignored and the current XP is kept.
					if (tempXP >= 0)
					{ 
						playerXPState.SetXPRaw(tempXP);
					}
					i += 1;
					break;
				
				case "RatedApp":
					// Stored as the enum's integer and cast back without a range check.
					playerAppRateState = (RateMyAppStatus)int.Parse(tokens[i + 1]);
					i += 1;
					break;

				case "Weapon":
					string weaponLoadTag = tokens[i + 1];
					string ownedLevelsStr = tokens[i + 2];
					int initialUses = int.Parse(tokens[i + 3]);
					string loadedPatterns = tokens[i + 4];
					string loadedAttachments = tokens[i + 5];

					equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedWeapons.Add(
						new OwnedWeapon(weaponLoadTag, ownedLevelsStr,
							initialUses,
							loadedPatterns, loadedAttachments));
				
					// Consumes tag, owned levels, the fixed 0, patterns and attachments: five tokens
					// after "Weapon".
					i += 5;
					break;
				
				case "Clothes":
					OwnedGearItem newGo = new OwnedGearItem();
					string clothesToAdd = tokens[i + 1];
					int charges = 0;
					int shieldProtection = 0;

					// any 11+ save will have charge or durability for any item
					string[] chargeData = clothesToAdd.Split(new string[] { "^" }, System.StringSplitOptions.None);
					// A readable charge count is kept, and the shield value comes from the
					// catalogue. An unreadable count, or no '^' part at all, gives the catalogue's
					// full durability. For example, vestA^3 loads 3 charges, while vestA^x or a
					// plain vestA loads full durability. A tag not in the catalogue ends with 0
					// shield, and 0 charges unless a readable count was saved.
					if (chargeData.Length > 1)
					{
						if (!int.TryParse(chargeData[1], out charges))
						{
							// fallback: if the charges can't be read, give back max durability
							CustomisationMgr.GearItem clothesItem;
							if (customisationMgr.FindGearItem(GearType.Clothing, chargeData[0], out clothesItem))
							{
								charges = clothesItem.durability;
								shieldProtection = clothesItem.shieldProtection;
							}
						}
						else
						{
							CustomisationMgr.GearItem clothesItem;
							if (customisationMgr.FindGearItem(GearType.Clothing, chargeData[0], out clothesItem))
							{
								shieldProtection = clothesItem.shieldProtection;
							}
						}
					}
					else
					{
						// fallback: if the vest is not saved with charges, it probably was saved wrongly -> give back max durability
						CustomisationMgr.GearItem clothesItem;
						if (customisationMgr.FindGearItem(GearType.Clothing, chargeData[0], out clothesItem))
						{
							charges = clothesItem.durability;
							shieldProtection = clothesItem.shieldProtection;
						}
					}

					newGo.charges = charges;
					newGo.shieldProtection = shieldProtection;
					newGo.uniqueTag = chargeData[0];

					equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedClothing.Add(newGo);
					
					i += 1;
					break;

				case "Accessory":
					OwnedGearItem acc = new OwnedGearItem();
					acc.uniqueTag = tokens[i + 1];
					equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedAccessories.Add(acc);
				
					i += 1;
					break;
					
				case "Tattoo":
					OwnedTattooItem tattoo = new OwnedTattooItem();
					tattoo.uniqueTag = tokens[i + 1];
					equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedTattoos.Add(tattoo);

					i += 1;
					break;
				
				case "PermanentBuff":
					IUpgrade permanentBuff = UpgradeBase.ParseUpgrade(tokens[i + 1]);

					if (permanentBuff != null)
					{
						permanentUpgrades.Add(permanentBuff);
					}

					i += 1;
					break;
				
				case "TemporaryBuff":
					TemporaryUpgrade tempBuffTemp = new TemporaryUpgrade();
					// Any value other than "Floors" is read as Uses.
					tempBuffTemp.howLimited = tokens[i + 1] == "Floors" ? TemporaryUpgrade.LimitedBy.Floors : TemporaryUpgrade.LimitedBy.Uses;
					tempBuffTemp.numOfLimit = int.Parse(tokens[i + 2]);
					tempBuffTemp.originalLimit = int.Parse(tokens[i + 3]);
					tempBuffTemp.upgrade = UpgradeBase.ParseUpgrade(tokens[i + 4]) as BaseUpgrade;

					// An upgrade that fails to parse or is not a BaseUpgrade leaves the buff out,
					// but i still advances past all its tokens.
					if (tempBuffTemp.upgrade != null)
					{
						temporaryUpgrades.Add(tempBuffTemp);
					}

					i += 4;
					break;
				
				case "TimeBasedBuff":
					TimeBasedUpgrade tempBuffTime = new TimeBasedUpgrade();
					tempBuffTime.expireTime = DateTime.Parse(tokens[i + 1], System.Globalization.CultureInfo.InvariantCulture);
					tempBuffTime.originalMinutes = int.Parse(tokens[i + 2]);
					tempBuffTime.upgrade = UpgradeBase.ParseUpgrade(tokens[i + 3]) as BaseUpgrade;

					if (tempBuffTime.upgrade != null)
					{
						timeBasedUpgrades.Add(tempBuffTime);
					}

					i += 3;
					break;
				
				case "AccessoryWorn":
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedAccessories.Add(new EquippedThing(tokens[i + 1], tokens[i + 2]));
					
					// Saves older than the narrow version wrote one more token per worn item,
					// which is skipped without being read.
					if (version < c_equippedItemDataNarrowVersion)
					{
						i += 3;
					}
					else
					{
						i += 2;
					}
					break;
					
				case "TattooWorn":
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedTattoos.Add(new EquippedThing(tokens[i + 1], tokens[i + 2]));

					if (version < c_equippedItemDataNarrowVersion)
					{
						i += 3;
					}
					else
					{
						i += 2;
					}
					break;
				
				case "ClothesWorn":
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedClothing.Add(new EquippedThing(tokens[i + 1], tokens[i + 2]));
					
					if (version < c_equippedItemDataNarrowVersion)
					{
						i += 3;
					}
					else
					{
						i += 2;
					}
					break;
				
				case "WeaponEquipped":
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag = tokens[i + 1];
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.level = int.Parse(tokens[i + 2]);
					
					i += 2;
					break;
				
				case "WeaponCooldown":
					WeaponCooldown newCooldown = new WeaponCooldown();
					newCooldown.weaponTag = tokens[i + 1];
					newCooldown.level = int.Parse(tokens[i + 2]);
					bool parsed = float.TryParse(tokens[i + 3], out newCooldown.cooldownRemaining);
					// An unreadable remaining time becomes 0 instead of throwing.
					newCooldown.cooldownRemaining = parsed ? newCooldown.cooldownRemaining : 0F;
					equipmentSetContainer.GetAuthoritativeEquipmentSet().weaponCooldowns.Add(newCooldown);
					
					i += 3;
					break;
				
				case "DojoSkills":
					// The dojo data is one token with '^' between its fields, handed to dojoSkills
					// as an array.
					string[] data = tokens[i + 1].Split('^');

					dojoSkills.Load(data);

					i++;
					break;
				
				case "LevelHealthLock":
					isLevelHealthLocked = bool.Parse( tokens[i + 1] );

					i += 1;
					break;

				case "HasUsedVendingMachines":
					hasUsedVendingMachines = bool.Parse(tokens[i + 1]);
					i += 1;
					break;
				
				case "FirstTwentyMinutes":
					hasCompletedFirstTwentyMinutes = bool.Parse(tokens[i + 1]);
					i += 1;
					break;
				
				case "EndlessHighestWave":
					EndlessHighestLevel = int.Parse(tokens[i + 1]);
					i += 1;
					break;
				
				case "FoundUpgrade":
					string upgrade = tokens[i + 1];
					foundUpgrades.Add(upgrade);

					i += 1;
					break;
				
				case "InvldRcpts":
					invalidReceipts = int.Parse(tokens[i + 1]);
						
					i += 1;
					break;
				
				case "VldRcpts":
					validReceipts = int.Parse(tokens[i + 1]);
						
					i += 1;
					break;
				
				case "FldRcpts":
					failedReceipts = int.Parse(tokens[i + 1]);
						
					i += 1;
					break;
				case "HasRecievedVestReimbursement":
					bool refundGiven = bool.Parse(tokens[i + 1]);
					// Only a true value sets the flag; false leaves it as it was.
					if(refundGiven)
					{
						reimbursementSaveData.SetHasRecievedVestReimbursement();
					}
					i += 1;
					break;

				default:
					break;
			}
		}

		// The weapon type and cooldown are not saved, so once all tokens are read they are looked
		// up from the catalogue and the cooldown list.
		if (HasEquippedWeapon())
		{
			CustomisationMgr cMgr = CustomisationMgr.GetFromCustomisationCentral();
			cMgr.FindWeaponType(equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag, out equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponType);
			equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponCooldown = GetOrAddWeaponCooldown(equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag, equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.level);
		}
		
		// Versions below 7 also get the ammo conversion.
		if (version < 7)
		{
			DoAmmoChangeVersionChangeOver();
		}

		// Both branches set the flag, so the reimbursement runs at most once per save. Older saves
		// refund every owned vest; newer ones only mark the reimbursement as done and set
		// isSaveDirty so the mark is written.
		if (!reimbursementSaveData.HasRecievedVestReimbursement)
		{
			if(version < c_equippedItemDataNarrowVersion)
			{
				// Older saves get their vests refunded.
				foreach (OwnedGearItem owned in ownedClothing)
				{
					reimbursementSaveData.RefundVest(this, owned.uniqueTag);
				}
				reimbursementSaveData.SetHasRecievedVestReimbursement();
			}
			else
			{
				reimbursementSaveData.SetHasRecievedVestReimbursement();
				isSaveDirty = true;
			}
		}
	}
}
