/*
 * Restores a player profile from a pipe-delimited save string, applies one-off migrations and
 * refunds, and provides helpers for default gear and temporary invincibility upgrades. Load_V13
 * first empties the authoritative equipment set and the upgrade lists. It then walks the tokens as
 * keys, each followed by its own values, and moves the index past those values. Afterwards it
 * resolves the equipped weapon, converts old data by version, and runs each reimbursement whose
 * flag is still unset. LoadAndEquipDefaultCustomisationSet instead gives a fresh profile the
 * default item of each gear type and marks every reimbursement as received. The invincibility
 * methods scan temporaryUpgradeLoadout for defence multipliers, and TriggerInvincibility replaces
 * a triggerable one with a countdown that ReduceAllCountdownUpgrades ticks down and removes from
 * both lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Linq;

public partial class CustomisationPlayer : MonoBehaviour
{
	private void Load_V13(string loadStr)
	{
		// Every list is emptied before parsing because the item keys below only append, so loading
		// into an already populated profile would otherwise duplicate owned and equipped items.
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
		// Stays -1 when the save has no Version key, so the version < 7 check below then takes the
		// legacy path.
		int version = -1;//the version of the save file we are reading
		DateTime timestamp = DateTime.MinValue;//to be read from file
		// Tokens run key, value, value and so on. For "Version|13|Coins|250", i=0 reads 13 and
		// sets i to 1, the loop's ++i lands on "Coins" at 2, and 250 follows. A value that itself
		// contains '|' would shift every later key.
		var loadStrs = loadStr.Split('|');
		int loadStrsLength = loadStrs.Length;
		// Each case adds its own value count to i, and ++i then steps to the next key. A case that
		// advanced by the wrong count would make later values be read as keys.
		for (int i = 0; i < loadStrsLength; ++i)
		{
			switch (loadStrs[i])
			{
				case "Version":
				{
					// Int32.Parse throws on a malformed number, and indexing throws if a key is
					// the last token; nothing here catches either, so the load stops with the
					// lists already cleared.
					version = Int32.Parse(loadStrs[i + 1]);
					i = i + 1;
				}
				break;

				case "TimeStamp":
				{
					// Invariant culture makes the date text parse the same way whatever the device
					// locale is.
					timestamp = DateTime.Parse(loadStrs[i + 1], CultureInfo.InvariantCulture);
					i = i + 1;
				}
				break;
				
				case "Coins":
				{
					currentCoins = Int32.Parse(loadStrs[i + 1]);
					i = i + 1;
				}
				break;
				
				case "Gold":
				{
					currentGold = Int32.Parse(loadStrs[i+1]);
					i = i+1;
					break;
				}
				
				case "XP":
				{
					int xp = Int32.Parse(loadStrs[i + 1]);
					// A negative value is ignored, so the XP state keeps whatever it held before
					// this load.
					if(xp >= 0)
					{
						playerXPState.SetXPRaw(xp);
					}
					i = i + 1;
				}
				break;
				
				case "RatedApp":
				{
					// The integer is cast straight to the enum, so a number outside its defined
					// values is still stored.
					playerAppRateState = (RateMyAppStatus)Int32.Parse(loadStrs[i+1]);
					i = i+1;
					break;
				}

				// Weapon consumes five value tokens: the tag, the owned levels string, the initial
				// uses, the patterns string and the attachments string.
				case "Weapon":
				{
					string weaponTag = loadStrs[i + 1];
					string ownedLevelsStr = loadStrs[i + 2];
					int initialUses = Int32.Parse(loadStrs[i + 3]);

					string patternsSaveStr = loadStrs[i+4];
					string attachmentsSaveStr = loadStrs[i + 5];

					equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedWeapons.Add(new OwnedWeapon(weaponTag, ownedLevelsStr, initialUses, patternsSaveStr, attachmentsSaveStr));

					i = i+5;
				}
				break;
				
				case "Clothes":
				{
					var item = new OwnedGearItem();
					var collective = loadStrs[i+1];
					int durability = 0;
					int shieldProtection = 0;

					// The token is either "tag" or "tag^durability". "vest^3" gives 3 charges with
					// shield from the catalogue; "vest" or "vest^x" take both values from the
					// catalogue; a tag the catalogue lacks gets 0 for both.
					var collectiveSplit = collective.Split( new char[] {'^'} );
					if(collectiveSplit.Length > 1 )//it has durability attached
					{
						if (!Int32.TryParse(collectiveSplit[1], out durability) )
						{
							CustomisationMgr.GearItem gearItem;

							if (customisationMgr.FindGearItem(GearType.Clothing, collectiveSplit[0], out gearItem))
							{
								durability = gearItem.durability;
								shieldProtection = gearItem.shieldProtection;
							}
						}
						else
						{
							CustomisationMgr.GearItem gearItem;
							
							if (customisationMgr.FindGearItem(GearType.Clothing, collectiveSplit[0], out gearItem))
							{
								shieldProtection = gearItem.shieldProtection;
							}
						}
					}
					else
					{
						CustomisationMgr.GearItem gearItem;

						if (customisationMgr.FindGearItem(GearType.Clothing, collectiveSplit[0], out gearItem))
						{
							durability = gearItem.durability;
							shieldProtection = gearItem.shieldProtection;
						}
					}

					// The saved or catalogue durability is stored as the item's charges.
					item.charges = durability;
					item.shieldProtection = shieldProtection;
					item.uniqueTag = collectiveSplit[0];

					equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedClothing.Add(item);
					
					i = i+1;
				}
				break;
				
				case "Accessory":
				{
					OwnedGearItem item = new OwnedGearItem();
					item.uniqueTag = loadStrs[i + 1];
					equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedAccessories.Add(item);
					i = i + 1;
				}
				break;
				
				case "Tattoo":
				{
					OwnedTattooItem tattooItem = new OwnedTattooItem();
					tattooItem.uniqueTag = loadStrs[i + 1];

					string tattooPerks = loadStrs[i + 2];
					// The perks token is optional. When the next token does not start with
					// "TattooPerks" it is the next key, so only the tag is consumed and the tattoo
					// gets its initial perks.
					if(tattooPerks.StartsWith("TattooPerks"))
					{
						tattooItem.LoadTattoo(tattooPerks);
						i += 2;
					}
					else
					{
						tattooItem.InitTattoo();
						i += 1;
					}

					equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedTattoos.Add(tattooItem);
				}
				break;
				
				case "PermanentBuff":
				{
					// An entry that fails to parse to an upgrade is dropped, but its token is
					// still skipped.
					IUpgrade newUpgrade = UpgradeBase.ParseUpgradeWithUID(loadStrs[i + 1]);
					if (newUpgrade != null)
					{
						permanentUpgrades.Add(newUpgrade);
					}
					i = i + 1;
				}
				break;
				
				case "TemporaryBuff":
				{
					TemporaryUpgrade newTemporaryUpgrade = new TemporaryUpgrade();
					
					string limitedByState = loadStrs[i+1];
					// Any text other than "Floors" or "Waves", including unknown text, is treated
					// as use-limited.
					switch(limitedByState)
					{
						case "Floors": newTemporaryUpgrade.howLimited = TemporaryUpgrade.LimitedBy.Floors; break;
						case "Waves": newTemporaryUpgrade.howLimited = TemporaryUpgrade.LimitedBy.Waves; break;
						default: newTemporaryUpgrade.howLimited = TemporaryUpgrade.LimitedBy.Uses; break;
					}
					
					newTemporaryUpgrade.numOfLimit = Int32.Parse(loadStrs[i+2]);
					newTemporaryUpgrade.originalLimit = Int32.Parse(loadStrs[i+3]);
					
					string tagAndType = loadStrs[i+4];
					// The result is taken with 'as BaseUpgrade', so an upgrade that parses to
					// another type becomes null and the whole entry is dropped after its four
					// values are skipped.
					newTemporaryUpgrade.upgrade = UpgradeBase.ParseUpgradeWithUID(loadStrs[i + 4]) as BaseUpgrade;
					if (newTemporaryUpgrade.upgrade != null)
					{
						temporaryUpgrades.Add(newTemporaryUpgrade);
					}
					i = i+4;
				}
				break;
				
				case "TimeBasedBuff":
				{
					TimeBasedUpgrade newTimeBasedUpgrade = new TimeBasedUpgrade();
					
					// The expiry is stored exactly as parsed, with no time-zone conversion.
					newTimeBasedUpgrade.expireTime = DateTime.Parse(loadStrs[i+1], CultureInfo.InvariantCulture);
					newTimeBasedUpgrade.originalMinutes = Int32.Parse(loadStrs[i+2]);
					
					newTimeBasedUpgrade.upgrade = UpgradeBase.ParseUpgradeWithUID(loadStrs[i + 3]) as BaseUpgrade;
					if (newTimeBasedUpgrade.upgrade != null)
					{
						timeBasedUpgrades.Add(newTimeBasedUpgrade);
					}
					i = i+3;
				}
				break;
				
				case "AccessoryWorn":
				{
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedAccessories.Add(new EquippedThing(loadStrs[i+1], loadStrs[i+2]));
					// Saves older than c_equippedItemDataNarrowVersion wrote a third value for
					// each worn item. It is skipped here, and only the first two values are used.
					if (version < c_equippedItemDataNarrowVersion)
						i += 3;
					else
						i += 2;
				}
				break;
				
				case "TattooWorn":
				{
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedTattoos.Add(new EquippedThing(loadStrs[i+1], loadStrs[i+2]));
					if (version < c_equippedItemDataNarrowVersion)
						i += 3;
					else
						i += 2;
				}
				break;
				
				case "ClothesWorn":
				{
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedClothing.Add(new EquippedThing(loadStrs[i+1], loadStrs[i+2]));
					if (version < c_equippedItemDataNarrowVersion)
						i += 3;
					else
						i += 2;
				}
				break;
				
				case "WeaponEquipped":
				{
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag = loadStrs[i + 1];
					equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.level = Int32.Parse(loadStrs[i + 2]);
					i = i + 2;
				}
				break;
				
				case "WeaponCooldown":
				{
					WeaponCooldown weaponCooldown = new WeaponCooldown();
					weaponCooldown.weaponTag = loadStrs[i + 1];
					weaponCooldown.level = Int32.Parse(loadStrs[i + 2]);

					// An unparsable cooldown becomes 0 instead of throwing. This parse uses the
					// device's current culture, unlike the invariant-culture dates above.
					bool success = float.TryParse(loadStrs[i + 3], out weaponCooldown.cooldownRemaining);
					weaponCooldown.cooldownRemaining = success? weaponCooldown.cooldownRemaining : 0.0f;

					equipmentSetContainer.GetAuthoritativeEquipmentSet().weaponCooldowns.Add(weaponCooldown);

					i = i + 3;
				}
				break;

				case "DojoSkills":
				{
					// All dojo skills are packed in one token, separated by '^'.
					dojoSkills.Load(loadStrs[i+1].Split('^'));
					i = i+1;
				}
				break;

				case "LevelHealthLock":
				{
					isLevelHealthLocked = Boolean.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "FirstTwentyMinutes":
				{
					hasCompletedFirstTwentyMinutes = Boolean.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "EndlessHighestWave":
				{
					EndlessHighestLevel = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "LastHighestWaveReached":
				{
					endlessSaveData.LastHighestWaveReached = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "TimeHighestWaveReached":
				{
					// A bad date here falls back to the current UTC time. Only these three endless
					// timestamps are guarded this way; WeeklySubmitTimestamp below throws instead.
					try
					{
						endlessSaveData.TimeHighestWaveReached = DateTime.Parse(loadStrs[i + 1], CultureInfo.InvariantCulture);
					}
					catch (Exception)
					{
						endlessSaveData.TimeHighestWaveReached = DateTime.UtcNow;
					}
					i += 1;
				}
				break;

				case "SessionsSinceHighestWaveReached":
				{
					endlessSaveData.SessionsSinceHighestWaveReached = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "TimeLastEndlessPerkBought":
				{
					try
					{
						endlessSaveData.TimeLastEndlessPerkBought = DateTime.Parse(loadStrs[i + 1], CultureInfo.InvariantCulture);
					}
					catch (Exception)
					{
						endlessSaveData.TimeLastEndlessPerkBought = DateTime.UtcNow;
					}
					i += 1;
				}
				break;

				case "SessionsSinceLastEndlessPerkBought":
				{
					endlessSaveData.SessionsSinceLastEndlessPerkBought = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "LastEndlessPlayTime":
				{
					try
					{
						endlessSaveData.LastEndlessPlayTime = DateTime.Parse(loadStrs[i + 1], CultureInfo.InvariantCulture);
					}
					catch (Exception)
					{
						endlessSaveData.LastEndlessPlayTime = DateTime.UtcNow;
					}
					i += 1;
				}
				break;

				case "EndlessHighestRank":
				{
					endlessSaveData.HighestRank = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "WeeklyHighestWaveReached":
				{
					endlessSaveData.WeeklyHighestWaveReached = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "WeeklyHighestEnemiesKilled":
				{
					endlessSaveData.WeeklyHighestEnemiesKilled = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "WeeklyPerksUsed":
				{
					endlessSaveData.WeeklyPerksUsed = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "WeeklySubmitTimestamp":
				{
					endlessSaveData.WeeklySubmitTimestamp = DateTime.Parse(loadStrs[i + 1], CultureInfo.InvariantCulture);
					i += 1;
				}
				break;

				case "FoundUpgrade":
				{
					string id = loadStrs[i + 1];
					foundUpgrades.Add(id);
					i += 1;
				}
				break;

				case "InvldRcpts":
				{
					invalidReceipts = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "VldRcpts":
				{
					validReceipts = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "FldRcpts":
				{
					failedReceipts = Int32.Parse(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "HasRecievedVestReimbursement":
				{
					bool hasRecievedVestReimbursement = Boolean.Parse(loadStrs[i + 1]);
					// The flag can only be set here. A saved false leaves the reimbursement state
					// as it already was.
					if(hasRecievedVestReimbursement)
					{
						reimbursementSaveData.SetHasRecievedVestReimbursement();
					}
					i += 1;
				}
				break;

				case "HasRecievedPermanentPerkReimbursement":
				{
					bool hasRecievedPermanentPerkReimbursement = Boolean.Parse(loadStrs[i + 1]);
					if (hasRecievedPermanentPerkReimbursement)
					{
						reimbursementSaveData.SetHasRecievedPermanentPerkReimbursement();
					}
					i += 1;
				}
				break;

				case "HasRecievedEndlessTattooPerkReimbursement":
				{
					bool hasRecievedEndlessTattooPerkReimbursement = Boolean.Parse(loadStrs[i + 1]);
					if (hasRecievedEndlessTattooPerkReimbursement)
					{
						reimbursementSaveData.SetHasRecievedEndlessTattooPerkReimbursement();
					}
					i += 1;
				}
				break;

				case "HasRecievedEndlessPerkReimbursement":
				{
					bool hasRecievedEndlessPerkReimbursement = Boolean.Parse(loadStrs[i + 1]);
					if (hasRecievedEndlessPerkReimbursement)
					{
						reimbursementSaveData.SetHasRecievedEndlessPerkReimbursement();
					}
					i += 1;
				}
				break;

				case "HasRecievedEndlessProgressReimbursement":
				{
					bool hasRecievedEndlessProgressReimbursement = Boolean.Parse(loadStrs[i + 1]);
					if (hasRecievedEndlessProgressReimbursement)
					{
						reimbursementSaveData.SetHasRecievedEndlessProgressReimbursement();
					}
					i += 1;
				}
				break;

				case "ValuePacksBought":
				{
					SetValuePacksBought(loadStrs[i + 1]);
					i += 1;
				}
				break;

				case "FacebookLoginHistory":
				{
					// The value is skipped and nothing is stored.
					i += 1;
				}
				break;

				// An unknown key skips only itself, so its values are then tried as keys.
				default:
				break;
			}
		}

		//This is needed because equipmentsets SerializedFields cannot be serialized by a prefab
		if(equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag != String.Empty)
		{
			// This runs after the loop, so every WeaponCooldown entry has been read whatever order
			// the keys came in, and the weapon type is looked up by tag.
			CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			customisationCentral.FindWeaponType(equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag, out equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponType);
			equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponCooldown = GetOrAddWeaponCooldown(equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag, equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.level);
		}

		//ammoChangeVersionChangeOver
		if(version < 7)
		{
			// Saves older than 7, including those with no Version key (-1), get the ammo
			// conversion.
			DoAmmoChangeVersionChangeOver();
		}

		//remove any vest reimbursements if the customer already has them refunded
		if(!reimbursementSaveData.HasRecievedVestReimbursement)
		{
			// Older saves refund every owned clothing item before the flag is set. Newer saves
			// only set the flag and mark the save dirty so the flag gets written out.
			if(version < c_equippedItemDataNarrowVersion)
			{
				//No point changing this - its here for legacy reasons and we want to recieve the reimbursement BEFORE this update
				foreach(OwnedGearItem ownedVest in equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedClothing)
				{
					reimbursementSaveData.RefundVest(this, ownedVest.uniqueTag);

				}

				// The flag is set after the loop and then saved, so these refunds happen on one
				// load only.
				reimbursementSaveData.SetHasRecievedVestReimbursement();
			}
			else
			{
				//Trying to make this as quick as possible - id rather just set the flag to true now (it is legacy and should be gone).
				reimbursementSaveData.SetHasRecievedVestReimbursement();
				isSaveDirty = true;
			}
		}

		if (!reimbursementSaveData.HasRecievedPermanentPerkReimbursement)
		{
			// Every permanent upgrade is refunded, and then the list is cleared, so none survive
			// this load.
			foreach (IUpgrade currentPermUpgrade in permanentUpgrades)
			{
				reimbursementSaveData.RefundPermanentPerk(this, currentPermUpgrade.GetUniqueTag());
			}

			reimbursementSaveData.SetHasRecievedPermanentPerkReimbursement();
			permanentUpgrades.Clear();
			// Marks the save dirty so the emptied list and the set flag are persisted.
			isSaveDirty = true;
		}

		//Migrate from old endless leaderboard system
		if (endlessSaveData.LastHighestWaveReached == -1)
		{
			// A value of -1 is replaced by the older EndlessHighestLevel figure.
			endlessSaveData.LastHighestWaveReached = EndlessHighestLevel;
		}

		//remove any endless perk reimbursements if the customer already has them refunded
		if (!reimbursementSaveData.HasRecievedEndlessPerkReimbursement)
		{
			//Consumable temp upgrades
			CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
			List<CustomisationPlayer.TemporaryUpgrade> removals = new List<TemporaryUpgrade>();
			foreach(CustomisationPlayer.TemporaryUpgrade tempUpgrade in temporaryUpgrades)
			{
				CustomisationMgr.ConsumableType consumableType;
				CustomisationMgr.ConsumableGroup consumableGroup;
				// Only refundable consumables are refunded. They are queued on
				// reimbursementSaveData rather than removed here, because removing from
				// temporaryUpgrades inside this foreach would throw.
				if(customisationMgr.FindConsumableTypeAndGroup(tempUpgrade.upgrade.GetUniqueTag(), out consumableType, out consumableGroup) && consumableType.IsRefundable())
				{
					reimbursementSaveData.RefundEndlessPerk(this, tempUpgrade.upgrade.GetUniqueTag());
					reimbursementSaveData.temporaryUpgradesToRemove.Add(tempUpgrade);
				}
			}

			//Found upgrades (These were never refunded previously)
			List<string> foundUpgradeRemovals = new List<string>();
			foreach(string foundUpgradeId in foundUpgrades)
			{
				CustomisationMgr.ConsumableType consumableType;
				CustomisationMgr.ConsumableGroup consumableGroup;
				// Found upgrades follow the same rule: refund the refundable ones and queue them
				// for later removal.
				if(customisationMgr.FindConsumableTypeAndGroup(foundUpgradeId, out consumableType, out consumableGroup) && consumableType.IsRefundable())
				{
					reimbursementSaveData.RefundEndlessPerk(this, foundUpgradeId);
					reimbursementSaveData.foundUpgradesToRemove.Add(foundUpgradeId);
				}
			}
		}

		//remove any endless tattoo perk reimbursements if the customer already has them refunded
		if (!reimbursementSaveData.HasRecievedEndlessTattooPerkReimbursement)
		{
			CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
			foreach (OwnedTattooItem tattoo in ownedTattoos)
			{
				foreach (TimeBasedUpgrade tattooUpgrade in tattoo.Upgrades)
				{
					// Empty perk slots are skipped.
					if(tattooUpgrade == null)
					{
						continue;
					}

					CustomisationMgr.ConsumableType consumableType;
					CustomisationMgr.ConsumableGroup consumableGroup;
					if (customisationMgr.FindConsumableTypeAndGroup(tattooUpgrade.upgrade.GetUniqueTag(), out consumableType, out consumableGroup) && consumableType.IsRefundable())
					{
						// Only unexpired perks are refunded, but every refundable perk, expired or
						// not, is queued for removal.
						if (tattooUpgrade.expireTime > DateTime.UtcNow)
						{
							reimbursementSaveData.RefundTattooPerk(this, tattooUpgrade.upgrade.GetUniqueTag());
						}

						reimbursementSaveData.tattooUpgradesToRemove.Add(new ReimbursementSaveData.TattooUpgrade(tattoo.uniqueTag, tattooUpgrade.upgrade.GetUniqueTag()));
					}
				}
			}
		}

		//Refunding for endless progress
		if(!reimbursementSaveData.HasRecievedEndlessProgressReimbursement)
		{
			reimbursementSaveData.RefundEndlessProgress(this);
		}
	}

	void LoadAndEquipDefaultCustomisationSet()
	{
		// Enum.GetValues yields each declared GearType, so one default item is equipped per gear
		// type.
		Array enumValues = Enum.GetValues(typeof(GearType));

		foreach (GearType checkGearType in enumValues)
		{
			EquipDefaultGearItem(checkGearType);
		}

		// A new profile has bought nothing that a later change of the shop would refund.
		reimbursementSaveData.SetHasRecievedVestReimbursement();
		reimbursementSaveData.SetHasRecievedPermanentPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessTattooPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessProgressReimbursement();
	}

	void EquipDefaultGearItem(GearType gear)
	{
		CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral();
		// Without a customisation manager, nothing is equipped and no error is raised.
		if (customisationCentral == null)
		{
			return;
		}

		string defaultGearItemName = customisationCentral.GetDefaultGearItemName(gear);
		CustomisationMgr.GearItem gearItem;
		// If the default name is not found in the catalogue, that gear type is left empty.
		if (customisationCentral.FindGearItem(gear, defaultGearItemName, out gearItem))
		{
			// Tattoos take a slot count and default perks, while other gear takes durability and
			// shield values.
			if (gear == GearType.Tattoos)
			{
				AcceptBoughtTattoo(gearItem.partTag, gearItem.uniqueTag, gearItem.maxSlots, gearItem.defaultPerks);
			}
			else
			{
				AcceptBoughtGear(gearItem.uniqueTag, gear, gearItem.partTag, gearItem.durability, gearItem.shieldProtection);
			}
		}
	}

	/// <summary>
	/// True when any loaded upgrade is a defence multiplier, whether it is active as a countdown or
	/// held plainly.
	/// </summary>
	public bool IsPlayerInvincible()
	{
		foreach (Upgrade currentUpgrade in temporaryUpgradeLoadout)
		{
			if ((currentUpgrade.upgrade is MultiplierUpgrade))
			{
				MultiplierUpgrade multiplier = (MultiplierUpgrade)currentUpgrade.upgrade;
				if (multiplier != null)
				{
					if (multiplier.toWhat == MultiplierToWhat.Defence)
					{
						return true;
					}
				}
			}
		}

		return false;
	}
	
	private static bool IsValidMultiplier(float possible)
	{
		// Example: 0.5 and 2 pass; 1.0 changes nothing and is rejected, as are 0 and negative
		// values.
		return possible > 0 && possible != 1.0f;
	}

	public bool HasTemporaryUpgrade(CustomisationMgr.ConsumedEffect groupEffect, CustomisationMgr.ConsumableType originalType)
	{
		// Translate builds the upgrade to look for, and each temporary upgrade is compared to it
		// with IsTheSameAs.
		IUpgrade whatIsLooked = Translate(groupEffect, originalType);

		foreach (TemporaryUpgrade currentTemp in temporaryUpgrades)
		{
			if (whatIsLooked.IsTheSameAs(currentTemp.upgrade))
			{
				return true;
			}
		}

		return false;
	}

	public bool HasFoundUpgrade(CustomisationMgr.ConsumableType originalType)
	{
		// The match uses the consumable's unique tag only.
		return foundUpgrades.Contains(originalType.uniqueTag);
	}

	/// <summary>
	/// Detects a defence multiplier still waiting to be triggered, unlike IsPlayerInvincible, which
	/// also counts active ones.
	/// </summary>
	public bool HasTriggerableInvincibility()
	{
		foreach (Upgrade currentUpgrade in temporaryUpgradeLoadout)
		{
			if (currentUpgrade.upgrade is TriggerableUpgrade)
			{
				var triggerableUpgrade = currentUpgrade.upgrade as TriggerableUpgrade;
				if (triggerableUpgrade.upgradeToTrigger is MultiplierUpgrade)
				{
					var multiplier = triggerableUpgrade.upgradeToTrigger as MultiplierUpgrade;
					if (multiplier.toWhat == MultiplierToWhat.Defence)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public int GetInvincibilityTimeRemaining()
	{
		foreach (Upgrade currentUpgrade in temporaryUpgradeLoadout)
		{
			// Only countdowns carry remaining time. The cast to int truncates, so 4.9 seconds
			// reports as 4.
			if (currentUpgrade is CountdownUpgrade)
			{
				var countdown = currentUpgrade as CountdownUpgrade;
				if (countdown.upgrade is MultiplierUpgrade)
				{
					var multiplier = countdown.upgrade as MultiplierUpgrade;
					if (multiplier.toWhat == MultiplierToWhat.Defence)
					{
						return (int)countdown.secondsRemaining;
					}
				}
			}
		}

		return 0;
	}
	
	public void TriggerInvincibility()
	{
		// If several triggerable defence upgrades exist, the last one found in the loop is the one
		// used.
		TemporaryUpgrade triggeredUpgrade = null;
		CountdownUpgrade newCountdown = new CountdownUpgrade();
		// Loop through the temporary upgrades and look for any that might need to be activated
		foreach (Upgrade currentUpgrade in temporaryUpgradeLoadout)
		{
			if (currentUpgrade.upgrade is TriggerableUpgrade)
			{
				var triggerableUpgrade = currentUpgrade.upgrade as TriggerableUpgrade;
				if (triggerableUpgrade.upgradeToTrigger is MultiplierUpgrade)
				{
					var multiplier = triggerableUpgrade.upgradeToTrigger as MultiplierUpgrade;
					if (multiplier.toWhat == MultiplierToWhat.Defence)
					{
						newCountdown.upgrade = multiplier;
						// The timeout is in minutes and the countdown in seconds, so 0.5 minutes
						// gives 30 seconds.
						newCountdown.originalSeconds = triggerableUpgrade.minuteTimeout * 60f;
						newCountdown.secondsRemaining = newCountdown.originalSeconds;
						triggeredUpgrade = currentUpgrade as TemporaryUpgrade;
					}
				}
			}
		}
		
		if (triggeredUpgrade != null)
		{
			// The same object sits in both lists, so it is removed from each of them.
			temporaryUpgradeLoadout.Remove(triggeredUpgrade);
			temporaryUpgrades.Remove(triggeredUpgrade);
		}
		
		if (newCountdown != null)
		{
			// Added to both lists so that it is both saved with the temporary upgrades and ticked
			// by ReduceAllCountdownUpgrades.
			temporaryUpgrades.Add(newCountdown);
			temporaryUpgradeLoadout.Add(newCountdown);
		}
	}

	void ReduceAllCountdownUpgrades()
	{
		// Finished countdowns are collected and removed after the loop, because removing from a
		// list during its foreach throws InvalidOperationException.
		List<TemporaryUpgrade> countdownsToDelete = new List<TemporaryUpgrade>();

		foreach (Upgrade currentUpgrade in temporaryUpgradeLoadout)
		{
			if (currentUpgrade is CountdownUpgrade)
			{
				CountdownUpgrade countdown = currentUpgrade as CountdownUpgrade;
				countdown.ReduceCountdown();
				
				if (countdown.IsComplete())
				{
					countdownsToDelete.Add(countdown);
					// Each completed countdown resets the local player's damage-taken multiplier
					// once.
					PlayerController.LocalPlayer.ResetPlayerDamageTakenMultiplier();
				}
				
				// This is set for every countdown, finished or not, because its remaining time
				// changed on this call.
				upgradesUpdated = true;
			}
		}
		
		foreach (TemporaryUpgrade currentUpgrade in countdownsToDelete)
		{
			temporaryUpgrades.Remove(currentUpgrade);
			// Removed from both lists, matching how TriggerInvincibility added the countdown.
			temporaryUpgradeLoadout.Remove(currentUpgrade);
		}
	}

	public FrontendPerkDiscountContainer GetPerkDiscountContainer()
	{
		return perkDiscountContainer;
	}

	public FrontendDiscountContainer GetDiscountContainer()
	{
		return boostDiscountContainer;
	}
}
