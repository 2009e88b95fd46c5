/*
 * Keeps a player's progression and inventory: coins and gold, XP, receipt counters, dojo skills,
 * owned weapons with per-level ammo, patterns and attachments, and gear, tattoos and consumable
 * upgrades. Many changing methods set isSaveDirty so that a later save writes the change;
 * AddCoinBought also saves at once. Weapon queries find an owned weapon level by tag and level
 * index through FindWeaponLevel, then add the config stats from CustomisationMgr to those of the
 * equipped attachments. A bought consumable is translated into an upgrade object and then handled
 * in one of four ways: applied at once, stored as temporary (counted by floors, waves or uses),
 * stored as time-based (with an expiry), or stored as permanent. A repeat purchase is either
 * rejected or extends the stored one. Purchases and perk redemptions are also reported through
 * AnalyticsSubmitter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CustomisationPlayer : MonoBehaviour
{
	/// <summary>
	/// Credits bought coins and saves before any analytics are built, so the balance sent as
	/// TotalCurrentCurrency already includes the purchase. Two events are then submitted for the
	/// same purchase.
	/// </summary>
	public void AddCoinBought(int coin, float localCost, string coinID)
	{
		this.AddCoin(coin);
		this.Save();
		// Fixed string that is sent as the PaymentProvider attribute of the second event.
		string campaignID = "Google";
		// The static purchase counter is advanced once and copied to ConvertedCashID, so both
		// events and the conversion GUID carry the same number. For example, a counter of 4
		// becomes 5 in all three places.
		AnalyticsSubmitter.IAPPurchaseID++;
		AnalyticsSubmitter.ConvertedCashID = AnalyticsSubmitter.IAPPurchaseID;
		// Local clock time is read once, so both events report the same hour and minute even if a
		// minute boundary passes between the two submits.
		DateTime now = DateTime.Now;
		int timeOfDayHoursLocalTime = now.Hour;
		int timeOfDayMinutesLocalTime = now.Minute;
		// The level manager's indices are zero-based and are sent one-based. District 0, tower 2,
		// floor 4 is reported as 1, 3, 5.
		AnalyticsSubmitter.Instance.Submit(new PurchasedCashAnyAnalyticsEvent(new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.CashPurchasedID(coinID), new AnalyticsAttributes.PlayerLevel(this.GetCurrentLevel()), new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1), new AnalyticsAttributes.TimeOfDay(timeOfDayHoursLocalTime, timeOfDayMinutesLocalTime), AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime, new AnalyticsAttributes.IAPPurchaseID(AnalyticsSubmitter.IAPPurchaseID), new AnalyticsAttributes.ConvertedGUID(AnalyticsSubmitter.ConvertedCashID), new AnalyticsAttributes.TotalCurrentCurrency(this.GetCurrentCoins())));
		AnalyticsSubmitter.Instance.Submit(new PurchasedCashAnalyticsEvent(coinID, new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.CashPurchased(coin), new AnalyticsAttributes.PlayerLevel(this.GetCurrentLevel()), new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1), new AnalyticsAttributes.TimeOfDay(timeOfDayHoursLocalTime, timeOfDayMinutesLocalTime), AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime, new AnalyticsAttributes.IAPPurchaseID(AnalyticsSubmitter.IAPPurchaseID), new AnalyticsAttributes.PaymentProvider(campaignID), new AnalyticsAttributes.LocalCurrency(LocaleManager.CurrentRegion.CurrencySymbol), new AnalyticsAttributes.LocalCost(localCost)));
	}

	/// <summary>
	/// Changes only the in-memory balance and marks it dirty; it does not save.
	/// </summary>
	private void AddCoin(int coin)
	{
		this.currentCoins += coin;
		this.isSaveDirty = true;
	}

	public void AddXP(int xp)
	{
		this.playerXPState.AddXP(xp);
		this.isSaveDirty = true;
	}

	public void ApplyXPPurchaseBonus(float purchaseXPBonus)
	{
		this.playerXPState.ApplyXPPurchaseBonus(purchaseXPBonus);
		this.isSaveDirty = true;
	}

	/// <summary>
	/// The stored flag is set to true whatever value is passed.
	/// </summary>
	public void SetHasCompletedFirstTwentyMinutes(bool completed)
	{
		this.hasCompletedFirstTwentyMinutes = true;
		this.isSaveDirty = true;
	}

	public void IncreaseInvalidReceipts()
	{
		this.invalidReceipts++;
		this.isSaveDirty = true;
	}

	public void IncreaseValidReceipts()
	{
		this.validReceipts++;
		this.isSaveDirty = true;
	}

	public void IncreaseFailedReceipts()
	{
		this.failedReceipts++;
		this.isSaveDirty = true;
	}

	public int GetCurrentLevel()
	{
		return this.playerXPState.GetCurrentLevel();
	}

	/// <summary>
	/// Consuming read: a true result also clears the flag, so a second call returns false until the
	/// player levels again.
	/// </summary>
	public bool GetHasJustLeveled()
	{
		bool result = this.playerXPState.GetHasJustLeveled();
		if (result)
		{
			this.playerXPState.ResetHasJustLeveled();
		}
		return result;
	}

	public void ResetHasJustLeveled()
	{
		this.playerXPState.ResetHasJustLeveled();
	}

	public float GetPropToNextLevel()
	{
		return this.playerXPState.GetPropToNextLevel();
	}

	public bool GetWouldLevelUp(int addedXP)
	{
		return this.playerXPState.WouldLevelUp(addedXP);
	}

	/// <summary>
	/// Passes straight through to the dojo skill store; the return value and the out values come
	/// from it.
	/// </summary>
	public bool GetCurrentSkill(out int skillLevel, out int skillPart, CustomisationMgr.DojoSkillData.SkillType skillType)
	{
		return this.dojoSkills.GetCurrent(out skillLevel, out skillPart, skillType);
	}

	public void GetCurrentSwrveIDs(out string attackSwrveID, out string defenseSwrveID)
	{
		this.dojoSkills.GetCurrentSwrveIDs(out attackSwrveID, out defenseSwrveID);
	}

	/// <summary>
	/// The out swrveID is whatever the skill store reports for the upgrade; the save is marked
	/// dirty in every case.
	/// </summary>
	public void UpgradeDojoSkill(CustomisationMgr.DojoSkillData.SkillType skillType, out string swrveID)
	{
		this.dojoSkills.UpgradeSkill(skillType, out swrveID);
		this.isSaveDirty = true;
	}

	/// <summary>
	/// The weapon tag is matched ignoring case because both sides are upper-cased. Returns 0 when
	/// the tag or the level is not owned, the same value as a level with no uses left.
	/// </summary>
	public int GetWeaponUses(string weaponType, int level)
	{
		string hackyWeaponType = weaponType.ToUpper();
		foreach (OwnedWeapon ownedWeapon in this.ownedWeapons)
		{
			if (hackyWeaponType == ownedWeapon.uniqueTag.ToUpper())
			{
				foreach (OwnedWeaponLevel ownedWeaponLevel in ownedWeapon.levels)
				{
					if (ownedWeaponLevel.index == level)
					{
						return ownedWeaponLevel.usesLeft;
					}
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Tags must match exactly here. Uses never drop below 0. The outer loop stops after the first
	/// weapon with a matching tag, whether or not that weapon has the level.
	/// </summary>
	public void DecrementWeaponUses(string weaponType, int level)
	{
		foreach (OwnedWeapon ownedWeapon in this.ownedWeapons)
		{
			if (weaponType == ownedWeapon.uniqueTag)
			{
				foreach (OwnedWeaponLevel ownedWeaponLevel in ownedWeapon.levels)
				{
					if (ownedWeaponLevel.index == level && ownedWeaponLevel.usesLeft > 0)
					{
						ownedWeaponLevel.usesLeft--;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Builds the stats from zero: the player's cooldown modifier first, then the base stats for
	/// the level, then each equipped attachment. If the weapon type is unknown, only the modifier
	/// remains.
	/// </summary>
	public CustomisationMgr.WeaponStats GetWeaponStats(string weaponType, int weaponLevel)
	{
		CustomisationMgr.WeaponStats weaponStats = new CustomisationMgr.WeaponStats(0, 0, 0, 0);
		weaponStats.cooldownSeconds += this.GetWeaponCooldownModifier();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.WeaponType weaponTypeResource;
		if (customisationMgr.FindWeaponType(weaponType, out weaponTypeResource))
		{
			weaponStats.AddStats(weaponTypeResource.GetStats(weaponLevel));
			List<OwnedWeaponAttachment> ownedAttachments = this.GetOwnedAttachments(weaponType, weaponLevel);
			foreach (OwnedWeaponAttachment ownedWeaponAttachment in ownedAttachments)
			{
				if (ownedWeaponAttachment.IsEquipped())
				{
					CustomisationMgr.WeaponStats attachmentStats = weaponTypeResource.GetAttachmentStats(ownedWeaponAttachment.GetUniqueTag(), weaponLevel);
					weaponStats.AddStats(attachmentStats);
				}
			}
		}
		// Cooldown is clamped at zero after every source is summed. For example, base 5 plus
		// modifier -2 plus an attachment's -4 gives -1, which is returned as 0. No other stat is
		// clamped.
		if (weaponStats.cooldownSeconds < 0)
		{
			weaponStats.cooldownSeconds = 0;
		}
		return weaponStats;
	}

	/// <summary>
	/// Sums base firePower and the firePower of equipped attachments, with no modifier and no
	/// clamp. An unknown weapon type gives 0.
	/// </summary>
	public int GetWeaponDamage(string weaponType, int weaponLevel)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.WeaponType weaponTypeResource;
		if (customisationMgr.FindWeaponType(weaponType, out weaponTypeResource))
		{
			CustomisationMgr.WeaponStats weaponStats = weaponTypeResource.GetStats(weaponLevel);
			int damage = weaponStats.firePower;
			List<OwnedWeaponAttachment> ownedAttachments = this.GetOwnedAttachments(weaponType, weaponLevel);
			foreach (OwnedWeaponAttachment ownedWeaponAttachment in ownedAttachments)
			{
				if (ownedWeaponAttachment.IsEquipped())
				{
					CustomisationMgr.WeaponStats attachmentStats = weaponTypeResource.GetAttachmentStats(ownedWeaponAttachment.GetUniqueTag(), weaponLevel);
					damage += attachmentStats.firePower;
				}
			}
			return damage;
		}
		return 0;
	}

	/// <summary>
	/// Does the same sum as GetWeaponStats for cooldown alone, including the player modifier, and
	/// clamps at zero. An unknown weapon type returns 0 without applying the modifier.
	/// </summary>
	public int GetCooldownAmount(string weaponType, int weaponLevel)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.WeaponType weaponTypeResource;
		if (customisationMgr.FindWeaponType(weaponType, out weaponTypeResource))
		{
			CustomisationMgr.WeaponStats weaponStats = weaponTypeResource.GetStats(weaponLevel);
			int cooldown = weaponStats.cooldownSeconds;
			cooldown += this.GetWeaponCooldownModifier();
			List<OwnedWeaponAttachment> ownedAttachments = this.GetOwnedAttachments(weaponType, weaponLevel);
			foreach (OwnedWeaponAttachment ownedWeaponAttachment in ownedAttachments)
			{
				if (ownedWeaponAttachment.IsEquipped())
				{
					CustomisationMgr.WeaponStats attachmentStats = weaponTypeResource.GetAttachmentStats(ownedWeaponAttachment.GetUniqueTag(), weaponLevel);
					cooldown += attachmentStats.cooldownSeconds;
				}
			}
			if (cooldown < 0)
			{
				cooldown = 0;
			}
			return cooldown;
		}
		return 0;
	}

	/// <summary>
	/// Base tagCount plus the tagCount of equipped attachments. Unowned attachments and unequipped
	/// ones are ignored.
	/// </summary>
	public int GetTargetCount(string weaponType, int weaponLevel)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.WeaponType weaponTypeResource;
		if (customisationMgr.FindWeaponType(weaponType, out weaponTypeResource))
		{
			CustomisationMgr.WeaponStats weaponStats = weaponTypeResource.GetStats(weaponLevel);
			int tagCount = weaponStats.tagCount;
			List<OwnedWeaponAttachment> ownedAttachments = this.GetOwnedAttachments(weaponType, weaponLevel);
			foreach (OwnedWeaponAttachment ownedWeaponAttachment in ownedAttachments)
			{
				if (ownedWeaponAttachment.IsEquipped())
				{
					CustomisationMgr.WeaponStats attachmentStats = weaponTypeResource.GetAttachmentStats(ownedWeaponAttachment.GetUniqueTag(), weaponLevel);
					tagCount += attachmentStats.tagCount;
				}
			}
			return tagCount;
		}
		return 0;
	}

	/// <summary>
	/// Returns the first owned level whose weapon tag matches exactly and whose index matches.
	/// Returns null if none is found; every per-level query below treats null as 'not owned'.
	/// </summary>
	private OwnedWeaponLevel FindWeaponLevel(string weaponUniqueTag, int weaponLevelIndex)
	{
		foreach (OwnedWeapon ownedWeapon in this.ownedWeapons)
		{
			if (ownedWeapon.uniqueTag == weaponUniqueTag)
			{
				foreach (OwnedWeaponLevel ownedWeaponLevel in ownedWeapon.levels)
				{
					if (ownedWeaponLevel.index == weaponLevelIndex)
					{
						return ownedWeaponLevel;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// False when the level is not owned, even if the pattern tag matches nothing at all.
	/// </summary>
	public bool IsWeaponPatternEquipped(string weaponUniqueTag, int weaponLevelIndex, string weaponPatternUniqueTag)
	{
		OwnedWeaponLevel ownedWeaponLevel = this.FindWeaponLevel(weaponUniqueTag, weaponLevelIndex);
		return ownedWeaponLevel != null && ownedWeaponLevel.equippedPatternTag == weaponPatternUniqueTag;
	}

	public bool IsWeaponPatternOwned(string weaponUniqueTag, int weaponLevelIndex, string weaponPatternUniqueTag)
	{
		OwnedWeaponLevel ownedWeaponLevel = this.FindWeaponLevel(weaponUniqueTag, weaponLevelIndex);
		if (ownedWeaponLevel != null)
		{
			foreach (string ownedPatternTag in ownedWeaponLevel.ownedPatterns)
			{
				if (ownedPatternTag == weaponPatternUniqueTag)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the level's own attachment list, so callers see its live contents. When the level is
	/// missing it returns a new empty list, so callers can iterate without a null check.
	/// </summary>
	private List<OwnedWeaponAttachment> GetOwnedAttachments(string weaponUniqueTag, int weaponLevelIndex)
	{
		OwnedWeaponLevel ownedWeaponLevel = this.FindWeaponLevel(weaponUniqueTag, weaponLevelIndex);
		if (ownedWeaponLevel != null)
		{
			return ownedWeaponLevel.ownedAttachments;
		}
		return new List<OwnedWeaponAttachment>();
	}

	/// <summary>
	/// Reports the equipped state of the first attachment with a matching tag. An attachment that
	/// is not owned reads as not equipped.
	/// </summary>
	public bool IsWeaponAttachmentEquipped(string weaponUniqueTag, int weaponLevelIndex, string weaponAttachmentUniqueTag)
	{
		List<OwnedWeaponAttachment> ownedAttachments = this.GetOwnedAttachments(weaponUniqueTag, weaponLevelIndex);
		foreach (OwnedWeaponAttachment ownedWeaponAttachment in ownedAttachments)
		{
			if (ownedWeaponAttachment.GetUniqueTag() == weaponAttachmentUniqueTag)
			{
				return ownedWeaponAttachment.IsEquipped();
			}
		}
		return false;
	}

	public bool IsWeaponAttachmentOwned(string weaponUniqueTag, int weaponLevelIndex, string weaponAttachmentUniqueTag)
	{
		OwnedWeaponLevel ownedWeaponLevel = this.FindWeaponLevel(weaponUniqueTag, weaponLevelIndex);
		if (ownedWeaponLevel != null)
		{
			foreach (OwnedWeaponAttachment ownedWeaponAttachment in ownedWeaponLevel.ownedAttachments)
			{
				if (ownedWeaponAttachment.GetUniqueTag() == weaponAttachmentUniqueTag)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns -1 when the weapon level itself is not owned, which is distinct from 0 for an owned
	/// level with no attachments.
	/// </summary>
	public int GetWeaponAttachmentsOwnedCount(string weaponUniqueTag, int weaponLevelIndex)
	{
		OwnedWeaponLevel ownedWeaponLevel = this.FindWeaponLevel(weaponUniqueTag, weaponLevelIndex);
		if (ownedWeaponLevel != null)
		{
			return ownedWeaponLevel.ownedAttachments.Count;
		}
		return -1;
	}

	/// <summary>
	/// Returns true when no stored permanent upgrade IsTheSameAs the candidate, that is, when it is
	/// fine to proceed.
	/// </summary>
	private bool EnsurePermanentUpgradeNotOwned(CustomisationPlayer.IUpgrade testUpgrade)
	{
		foreach (CustomisationPlayer.IUpgrade iupgrade in this.permanentUpgrades)
		{
			if (testUpgrade.IsTheSameAs(iupgrade))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Applies a bought perk to one slot of an owned tattoo. The upgrade must translate, the tattoo
	/// tag must be owned and the slot must be in 0..Slots-1.
	/// </summary>
	public bool AcceptBoughtTattooConsumable(CustomisationMgr.ConsumedEffect groupEffect, CustomisationMgr.ConsumableType originalType, int targetSlot, string targetTattoo)
	{
		CustomisationPlayer.IUpgrade upgrade = this.Translate(groupEffect, originalType);
		if (upgrade == null)
		{
			return false;
		}
		// A matching found perk is removed and reported before the tattoo and slot are checked. A
		// later false return still leaves it removed.
		if (this.HasFoundUpgrade(originalType))
		{
			this.foundUpgrades.Remove(originalType.uniqueTag);
			this.SendRedeemConsumableAnalytics(originalType);
			AnalyticsSubmitter.Instance.SubmitPerkRedeemed(originalType.uniqueTag);
		}
		OwnedTattooItem targetTat = null;
		// The loop does not break, so if several tattoos share the tag the last one is used.
		using (List<OwnedTattooItem>.Enumerator enumerator = this.ownedTattoos.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				OwnedTattooItem ownedTattooItem = enumerator.Current;
				if (ownedTattooItem.uniqueTag == targetTattoo)
				{
					targetTat = ownedTattooItem;
				}
			}
		}
		if (targetTat == null)
		{
			return false;
		}
		if (targetSlot < 0 || targetSlot >= targetTat.Slots)
		{
			return false;
		}
		float lifetimeMinutes = originalType.lifetimeMinutes;
		// Only a perk with a positive minute lifetime is attached to the slot. It expires at UTC
		// now plus that many minutes, for example 30 minutes from the moment of purchase.
		if (lifetimeMinutes > 0f)
		{
			TimeBasedUpgrade item = new TimeBasedUpgrade
			{
				upgrade = (CustomisationPlayer.BaseUpgrade)upgrade,
				expireTime = DateTime.UtcNow.AddMinutes((double)lifetimeMinutes),
				originalMinutes = lifetimeMinutes
			};
			targetTat.ApplyPerk(item, targetSlot);
			this.upgradesUpdated = true;
			this.isSaveDirty = true;
			return true;
		}
		this.isSaveDirty = true;
		return true;
	}

	/// <summary>
	/// Routes a bought consumable by its translated upgrade type and lifetime fields. A permanent
	/// upgrade that is already owned rejects the purchase before anything else happens.
	/// </summary>
	public bool AcceptBoughtConsumable(CustomisationMgr.ConsumedEffect groupEffect, CustomisationMgr.ConsumableType originalType)
	{
		CustomisationPlayer.IUpgrade upgrade = this.Translate(groupEffect, originalType);
		if (upgrade == null)
		{
			return false;
		}
		if (!this.EnsurePermanentUpgradeNotOwned(upgrade))
		{
			return false;
		}
		// Health, shield refill and stamina take effect on the live player at once and return
		// true. They are not stored, do not mark the save dirty and skip the found-perk handling
		// below. An ammo box is rejected here.
		CustomisationPlayer.HealthUpgrade healthUpgrade = upgrade as CustomisationPlayer.HealthUpgrade;
		if (healthUpgrade != null)
		{
			SaveData.PlayerSaveData.AddHealth(healthUpgrade.healthPoints);
			PlayerController.LocalPlayer.GetComponent<CombatHealth>().CurrentHealth = healthUpgrade.healthPoints;
			return true;
		}
		CustomisationPlayer.ShieldRefillUpgrade shieldRefillUpgrade = upgrade as CustomisationPlayer.ShieldRefillUpgrade;
		if (shieldRefillUpgrade != null)
		{
			PlayerController.LocalPlayer.GetComponent<PlayerStrikeReceiver>().ResetVestCondition();
			return true;
		}
		CustomisationPlayer.AmmoBox ammoBox = upgrade as CustomisationPlayer.AmmoBox;
		if (ammoBox != null)
		{
			return false;
		}
		CustomisationPlayer.StaminaUpgrade staminaUpgrade = upgrade as CustomisationPlayer.StaminaUpgrade;
		if (staminaUpgrade != null)
		{
			SingletonBehaviour<StaminaBridge>.Instance.AddStamina(staminaUpgrade.staminaPoints);
			return true;
		}
		// A previously found perk of this type is consumed and reported as redeemed.
		if (this.HasFoundUpgrade(originalType))
		{
			this.foundUpgrades.Remove(originalType.uniqueTag);
			this.SendRedeemConsumableAnalytics(originalType);
			AnalyticsSubmitter.Instance.SubmitPerkRedeemed(originalType.uniqueTag);
		}
		if (originalType.IsAvailableForMode(CustomisationMgr.ConsumableType.Mode.Endless))
		{
			this.ResolveEndlessUpgrade(groupEffect, originalType);
			this.endlessSaveData.RegisterEndlessPerkBought();
		}
		// A triggerable upgrade is stored as a floor-limited temporary upgrade with a limit of -1,
		// and it is not merged with an existing copy.
		if (upgrade is CustomisationPlayer.TriggerableUpgrade)
		{
			CustomisationPlayer.TemporaryUpgrade temporaryUpgrade = new CustomisationPlayer.TemporaryUpgrade
			{
				upgrade = (CustomisationPlayer.TriggerableUpgrade)upgrade,
				howLimited = CustomisationPlayer.TemporaryUpgrade.LimitedBy.Floors,
				numOfLimit = -1,
				originalLimit = -1
			};
			this.temporaryUpgrades.Add(temporaryUpgrade);
			this.upgradesUpdated = true;
			this.isSaveDirty = true;
			return true;
		}
		int lifetimeFloors = originalType.lifetimeFloors;
		float lifetimeMinutes = originalType.lifetimeMinutes;
		int lifetimeWaves = originalType.lifetimeWaves;
		// A floor lifetime combined with a minute lifetime is rejected. So is an upgrade that is
		// already running as a time-based one.
		if (lifetimeFloors > 0)
		{
			if (lifetimeMinutes > 0f)
			{
				return false;
			}
			foreach (TimeBasedUpgrade timeBasedUpgrade in this.timeBasedUpgrades)
			{
				if (upgrade.IsTheSameAs(timeBasedUpgrade.upgrade))
				{
					return false;
				}
			}
			using (List<CustomisationPlayer.TemporaryUpgrade>.Enumerator enumerator = this.temporaryUpgrades.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					CustomisationPlayer.TemporaryUpgrade temporaryUpgrade = enumerator.Current;
					// A repeat purchase adds its floors to the remaining count but sets
					// originalLimit to the latest lifetime only. For example, 2 floors left plus a
					// 3-floor purchase gives numOfLimit 5 and originalLimit 3.
					if (upgrade.IsTheSameAs(temporaryUpgrade.upgrade))
					{
						temporaryUpgrade.numOfLimit += lifetimeFloors;
						temporaryUpgrade.originalLimit = lifetimeFloors;
						this.upgradesUpdated = true;
						this.isSaveDirty = true;
						return true;
					}
				}
			}
			CustomisationPlayer.TemporaryUpgrade newTemporaryUpgrade = new CustomisationPlayer.TemporaryUpgrade();
			newTemporaryUpgrade.upgrade = (CustomisationPlayer.BaseUpgrade)upgrade;
			// An ammo-pool modifier also tops up the equipped weapon at once. The cap is the
			// weapon's max clip plus the modifier value.
			if (groupEffect == CustomisationMgr.ConsumedEffect.Modifier_Ammo_Pool)
			{
				this.AcceptWeaponAmmo(this.GetEquippedWeaponTag(), this.GetEquippedWeaponLevel(), originalType.modifierValue, this.GetEquippedWeaponStats().maxClip + originalType.modifierValue);
			}
			bool isExtraLevelTime = false;
			CustomisationPlayer.ModifierUpgrade modifierUpgrade = newTemporaryUpgrade.upgrade as CustomisationPlayer.ModifierUpgrade;
			if (modifierUpgrade != null)
			{
				// Extra level time is counted in uses. Its count fields are left as the new object
				// sets them.
				isExtraLevelTime = (modifierUpgrade.toWhat == CustomisationPlayer.ModifierToWhat.ExtraLevelTime);
				if (isExtraLevelTime)
				{
					newTemporaryUpgrade.howLimited = CustomisationPlayer.TemporaryUpgrade.LimitedBy.Uses;
				}
			}
			if (!isExtraLevelTime)
			{
				// Vending-machine perks are counted in waves, using lifetimeWaves. All other perks
				// are counted in floors.
				if (originalType.fromVendingMachine)
				{
					newTemporaryUpgrade.howLimited = CustomisationPlayer.TemporaryUpgrade.LimitedBy.Waves;
					newTemporaryUpgrade.originalLimit = lifetimeWaves;
					newTemporaryUpgrade.numOfLimit = lifetimeWaves;
				}
				else
				{
					newTemporaryUpgrade.howLimited = CustomisationPlayer.TemporaryUpgrade.LimitedBy.Floors;
					newTemporaryUpgrade.numOfLimit = lifetimeFloors;
					newTemporaryUpgrade.originalLimit = lifetimeFloors;
				}
			}
			this.temporaryUpgrades.Add(newTemporaryUpgrade);
			this.upgradesUpdated = true;
			this.isSaveDirty = true;
			return true;
		}
		// Time-based path: rejected if the upgrade is already running as a temporary one.
		if (lifetimeMinutes > 0f)
		{
			using (List<CustomisationPlayer.TemporaryUpgrade>.Enumerator enumerator = this.temporaryUpgrades.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (upgrade.IsTheSameAs(enumerator.Current.upgrade))
					{
						return false;
					}
				}
			}
			foreach (TimeBasedUpgrade timeBasedUpgrade in this.timeBasedUpgrades)
			{
				if (upgrade.IsTheSameAs(timeBasedUpgrade.upgrade))
				{
					// A repeat purchase extends the existing expiry by the new minutes. For
					// example, 10 minutes left plus a 15-minute purchase leaves 25 minutes.
					// originalMinutes becomes the latest purchase's value.
					timeBasedUpgrade.expireTime = timeBasedUpgrade.expireTime.AddMinutes((double)lifetimeMinutes);
					timeBasedUpgrade.originalMinutes = lifetimeMinutes;
					this.upgradesUpdated = true;
					this.isSaveDirty = true;
					return true;
				}
			}
			TimeBasedUpgrade newTimeBasedUpgrade = new TimeBasedUpgrade
			{
				upgrade = (CustomisationPlayer.BaseUpgrade)upgrade
			};
			// The new entry's expiry is its current expireTime value plus the lifetime in minutes.
			newTimeBasedUpgrade.expireTime = newTimeBasedUpgrade.expireTime.AddMinutes((double)lifetimeMinutes);
			newTimeBasedUpgrade.originalMinutes = lifetimeMinutes;
			this.timeBasedUpgrades.Add(newTimeBasedUpgrade);
			this.upgradesUpdated = true;
			this.isSaveDirty = true;
			return true;
		}
		// With no floor or minute lifetime, the upgrade becomes permanent. Any temporary or
		// time-based copies of it are removed first so that the same effect is not held twice.
		CustomisationPlayer.IsTheUpgrade isTheUpgrade = new CustomisationPlayer.IsTheUpgrade(upgrade);
		this.timeBasedUpgrades.RemoveAll(new Predicate<TimeBasedUpgrade>(isTheUpgrade.PredicateTimeBased));
		this.temporaryUpgrades.RemoveAll(new Predicate<CustomisationPlayer.TemporaryUpgrade>(isTheUpgrade.PredicateTemporary));
		this.permanentUpgrades.Add(upgrade);
		this.upgradesUpdated = true;
		this.isSaveDirty = true;
		return true;
	}

	/// <summary>
	/// Sends a redeem event only if a collection record with this perk's tag exists; otherwise it
	/// does nothing. The first matching record is used.
	/// </summary>
	private void SendRedeemConsumableAnalytics(CustomisationMgr.ConsumableType foundType)
	{
		AnalyticsAttributes.SessionID sessID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
		AnalyticsAttributes.InventoryItem invItem = new AnalyticsAttributes.InventoryItem(foundType.swrveID);
		// Indices are shifted to one-based as in the purchase events, and the endless flag is
		// taken from the last tower visited.
		AnalyticsAttributes.FloorId floorId = new AnalyticsAttributes.FloorId(SingletonBehaviour<LevelManager>.Instance.LastTowerVisitedLevel.DistrictIndex + 1, SingletonBehaviour<LevelManager>.Instance.LastTowerVisitedLevel.TowerIndex + 1, SingletonBehaviour<LevelManager>.Instance.LastTowerVisitedLevel.FloorIndex + 1, SingletonBehaviour<LevelManager>.Instance.LastTowerVisitedLevel.IsEndless);
		AnalyticsSubmitter.PerkPurchaseTime perkPurchaseTime = null;
		foreach (AnalyticsSubmitter.PerkPurchaseTime collectedPerk in AnalyticsSubmitter.PerksCollected)
		{
			if (collectedPerk.perkId == foundType.uniqueTag)
			{
				perkPurchaseTime = collectedPerk;
				break;
			}
		}
		if (perkPurchaseTime == null)
		{
			return;
		}
		// Second counts are converted to TimeSpans, so the event carries the play time at
		// collection and the play time now, for both mission mode and endless mode.
		TimeSpan collectedMissionTime = TimeSpan.FromSeconds((double)perkPurchaseTime.missionTime);
		TimeSpan collectedEndlessTime = TimeSpan.FromSeconds((double)perkPurchaseTime.endlessModeTime);
		TimeSpan redeemedMissionTime = TimeSpan.FromSeconds((double)AnalyticsSubmitter.TotalMissionTimeSec);
		TimeSpan redeemedEndlessTime = TimeSpan.FromSeconds((double)AnalyticsSubmitter.TotalEndlessModeTimeSec);
		AnalyticsSubmitter.Instance.Submit(new EndlessModeRedeemMysteryItemEvent(sessID, invItem, floorId, new AnalyticsAttributes.PerkCollectedMissionTime(collectedMissionTime), new AnalyticsAttributes.PerkCollectedEndlessTime(collectedEndlessTime), new AnalyticsAttributes.PerkRedeemedMissionTime(redeemedMissionTime), new AnalyticsAttributes.PerkRedeemedEndlessTime(redeemedEndlessTime)));
	}

	/// <summary>
	/// Records a found perk once per tag. A second find of the same tag returns false and sends no
	/// analytics.
	/// </summary>
	public bool AcceptFoundConsumable(CustomisationMgr.ConsumableType foundType)
	{
		if (this.foundUpgrades.Contains(foundType.uniqueTag))
		{
			return false;
		}
		this.foundUpgrades.Add(foundType.uniqueTag);
		AnalyticsSubmitter.Instance.SubmitPerkCollected(foundType.uniqueTag);
		this.isSaveDirty = true;
		return true;
	}

	/// <summary>
	/// Only clothing and accessories are accepted; any other gear type returns false. The item is
	/// equipped in bodySlot only when it was newly added.
	/// </summary>
	public bool AcceptBoughtGear(string uniqueTag, CustomisationPlayer.GearType gearType, string bodySlot, int durability, int shieldProtection)
	{
		if (gearType == CustomisationPlayer.GearType.Clothing)
		{
			if (this.AcceptBoughtThing(this.ownedClothing, uniqueTag, durability, shieldProtection))
			{
				this.SetItemEquipped(this.equippedClothing, uniqueTag, bodySlot);
				return true;
			}
			return false;
		}
		else
		{
			if (gearType != CustomisationPlayer.GearType.Accessories)
			{
				return false;
			}
			if (this.AcceptBoughtThing(this.ownedAccessories, uniqueTag, durability, shieldProtection))
			{
				this.SetItemEquipped(this.equippedAccessories, uniqueTag, bodySlot);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Rejects a tag that is already owned. The durability passed by the caller is stored as
	/// charges.
	/// </summary>
	private bool AcceptBoughtThing(List<OwnedGearItem> ownedThings, string uniqueTag, int charges, int shieldProtection)
	{
		foreach (OwnedGearItem ownedGearItem in ownedThings)
		{
			if (ownedGearItem.uniqueTag == uniqueTag)
			{
				return false;
			}
		}
		OwnedGearItem newGearItem = new OwnedGearItem();
		newGearItem.uniqueTag = uniqueTag;
		newGearItem.charges = charges;
		newGearItem.shieldProtection = shieldProtection;
		ownedThings.Add(newGearItem);
		this.isSaveDirty = true;
		return true;
	}

	/// <summary>
	/// Rejects a tag that is already owned. Otherwise the tattoo is added before its default perks
	/// are applied, because AcceptBoughtTattooConsumable looks the tattoo up by tag.
	/// </summary>
	public bool AcceptBoughtTattoo(string bodySlot, string uniqueTag, int slots, string[] defaultPerks)
	{
		foreach (OwnedTattooItem ownedTattooItem in this.ownedTattoos)
		{
			if (ownedTattooItem.uniqueTag == uniqueTag)
			{
				return false;
			}
		}
		OwnedTattooItem newTattoo = new OwnedTattooItem(slots);
		newTattoo.uniqueTag = uniqueTag;
		newTattoo.Slots = slots;
		this.ownedTattoos.Add(newTattoo);
		if (defaultPerks != null)
		{
			CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
			int nextSlot = 0;
			// Default perks fill slots in order. A tag the config does not know is skipped without
			// using up a slot, and the loop stops once every slot is used. For example, with 2
			// slots and perks [a, unknown, b, c], a goes to slot 0, b to slot 1, and c is dropped.
			foreach (string perkTag in defaultPerks)
			{
				if (nextSlot >= slots)
				{
					break;
				}
				CustomisationMgr.ConsumableGroup consumableGroup;
				CustomisationMgr.ConsumableType consumableType;
				if (customisationMgr.FindConsumableTypeAndGroup(perkTag, out consumableType, out consumableGroup))
				{
					this.AcceptBoughtTattooConsumable(consumableGroup.effect, consumableType, nextSlot, newTattoo.uniqueTag);
					nextSlot++;
				}
			}
		}
		this.SetItemEquipped(this.equippedTattoos, uniqueTag, bodySlot);
		this.SanityCheckAmmo();
		this.isSaveDirty = true;
		return true;
	}

	/// <summary>
	/// Delegates to ApplyBoughtAmmo, which decides how extraAmmo is combined with the maxAmmoClip
	/// cap.
	/// </summary>
	public bool AcceptWeaponAmmo(string weaponName, int level, int extraAmmo, int maxAmmoClip)
	{
		return this.ApplyBoughtAmmo(weaponName, level, extraAmmo, maxAmmoClip);
	}

	/// <summary>
	/// The starting ammo for a level is its full max clip as computed by GetWeaponStats, including
	/// attachments and the cooldown modifier.
	/// </summary>
	public int GetInitialAmmo(string uniqueTag, int newLevel)
	{
		return this.GetWeaponStats(uniqueTag, newLevel).maxClip;
	}

	/// <summary>
	/// The public overload seeds the new level's uses with a full clip and by default writes to the
	/// authoritative equipment set.
	/// </summary>
	public bool AcceptWeaponLevel(string uniqueTag, int newLevel, string defaultPatternTag, bool applyToAuthoritative = true)
	{
		int initalUses = this.GetInitialAmmo(uniqueTag, newLevel);
		return this.AcceptWeaponLevel(uniqueTag, newLevel, defaultPatternTag, initalUses, applyToAuthoritative);
	}

	private bool AcceptWeaponLevel(string uniqueTag, int newLevel, string defaultPatternTag, int initalUses, bool applyToAuthoritative)
	{
		// Writes to either the authoritative set or the current mode's set. The loop keeps the
		// last weapon with a matching tag.
		CharacterDataEquipmentSet equipmentSet = applyToAuthoritative ? this.equipmentSetContainer.GetAuthoritativeEquipmentSet() : this.equipmentSetContainer.GetCurrentModeEquipmentSet();
		OwnedWeapon ownedWeapon = null;
		foreach (OwnedWeapon weapon in equipmentSet.ownedWeapons)
		{
			if (weapon.uniqueTag == uniqueTag)
			{
				ownedWeapon = weapon;
			}
		}
		// An unowned weapon is created with the initial uses and added to the chosen set before
		// the level is checked.
		if (ownedWeapon == null)
		{
			ownedWeapon = new OwnedWeapon(uniqueTag, initalUses);
			equipmentSet.ownedWeapons.Add(ownedWeapon);
		}
		// A new level gets the default pattern, which is equipped only if it was newly added. The
		// weapon at this level is then equipped. Returns false, and changes nothing further, when
		// the level is already owned.
		if (!ownedWeapon.IsLevelOwned(newLevel))
		{
			ownedWeapon.AddNewWeaponLevel(newLevel, initalUses);
			if (this.AcceptWeaponPattern(uniqueTag, newLevel, defaultPatternTag))
			{
				this.EquipWeaponPattern(uniqueTag, newLevel, defaultPatternTag);
			}
			this.EquipWeapon(uniqueTag, newLevel);
			this.isSaveDirty = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adding a new pattern also makes it the equipped pattern. Returns false when the level is not
	/// owned or the pattern is already owned, leaving the current equipped pattern as it is.
	/// </summary>
	public bool AcceptWeaponPattern(string uniqueTag, int weaponLevel, string patternUniqueTag)
	{
		OwnedWeaponLevel ownedWeaponLevel = this.FindWeaponLevel(uniqueTag, weaponLevel);
		if (ownedWeaponLevel != null)
		{
			if (!ownedWeaponLevel.ownedPatterns.Contains(patternUniqueTag))
			{
				ownedWeaponLevel.ownedPatterns.Add(patternUniqueTag);
				ownedWeaponLevel.equippedPatternTag = patternUniqueTag;
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Adds an attachment to an owned level, once per tag. A new attachment is not equipped by this
	/// call.
	/// </summary>
	public bool AcceptWeaponAttachment(string uniqueTag, int weaponLevel, string attachmentUniqueTag)
	{
		OwnedWeaponLevel ownedWeaponLevel = this.FindWeaponLevel(uniqueTag, weaponLevel);
		if (ownedWeaponLevel != null)
		{
			OwnedWeaponAttachment ownedWeaponAttachment = ownedWeaponLevel.ownedAttachments.Find((OwnedWeaponAttachment x) => x.GetUniqueTag() == attachmentUniqueTag);
			if (ownedWeaponAttachment == null)
			{
				ownedWeaponLevel.ownedAttachments.Add(new OwnedWeaponAttachment(attachmentUniqueTag));
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Only an owned pattern can be equipped; otherwise the current one is left as it is.
	/// </summary>
	public bool EquipWeaponPattern(string uniqueTag, int weaponLevel, string patternUniqueTag)
	{
		OwnedWeaponLevel ownedWeaponLevel = this.FindWeaponLevel(uniqueTag, weaponLevel);
		if (ownedWeaponLevel != null)
		{
			if (ownedWeaponLevel.ownedPatterns.Contains(patternUniqueTag))
			{
				ownedWeaponLevel.equippedPatternTag = patternUniqueTag;
				this.isSaveDirty = true;
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// The attachment must already be owned at this weapon level. Any effect on other attachments
	/// depends on SetEquipped.
	/// </summary>
	public bool EquipWeaponAttachment(string uniqueTag, int weaponLevel, string attachmentUniqueTag)
	{
		OwnedWeaponLevel ownedWeaponLevel = this.FindWeaponLevel(uniqueTag, weaponLevel);
		if (ownedWeaponLevel != null)
		{
			OwnedWeaponAttachment ownedWeaponAttachment = ownedWeaponLevel.ownedAttachments.Find((OwnedWeaponAttachment x) => x.GetUniqueTag() == attachmentUniqueTag);
			if (ownedWeaponAttachment != null)
			{
				ownedWeaponAttachment.SetEquipped();
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// A perk gift returns true whenever the perk is found in config, even if
	/// AcceptBoughtConsumable rejects it. Cash and gold gifts go through the earned-currency
	/// methods. An unknown index, an unknown perk or another category returns false.
	/// </summary>
	public bool AcceptDailyGift(int whichGift)
	{
		CustomisationMgr.GiftItem giftByIndex = this.customisationMgr.GetGiftByIndex(whichGift);
		if (giftByIndex == null)
		{
			return false;
		}
		if (giftByIndex.category == CustomisationMgr.GiftCategory.Perk)
		{
			CustomisationMgr.ConsumableGroup effectGroup;
			CustomisationMgr.ConsumableType consType;
			if (this.customisationMgr.FindConsumableTypeAndGroup(giftByIndex.specificID, out consType, out effectGroup))
			{
				this.AcceptBoughtConsumable(effectGroup.effect, consType);
				this.isSaveDirty = true;
				return true;
			}
		}
		else
		{
			if (giftByIndex.category == CustomisationMgr.GiftCategory.Cash)
			{
				this.AddCoinEarned(giftByIndex.amount);
				this.isSaveDirty = true;
				return true;
			}
			if (giftByIndex.category == CustomisationMgr.GiftCategory.Gold)
			{
				this.AddGoldEarned(giftByIndex.amount);
				this.isSaveDirty = true;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// isStars takes priority over isCoins. A star price is only compared with the total star count
	/// and nothing is deducted; for example, a price of 30 with 42 stars returns true. Coins or
	/// gold are deducted only when the balance covers the price.
	/// </summary>
	public bool AttemptPurchase(int price, bool isCoins, bool isStars = false)
	{
		if (isStars)
		{
			return price <= SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();
		}
		if (isCoins)
		{
			if (price <= this.currentCoins)
			{
				this.currentCoins -= price;
				return true;
			}
		}
		else if (price <= this.currentGold)
		{
			this.currentGold -= price;
			return true;
		}
		return false;
	}

	public bool IsWeaponEquipped(string uniqueTag)
	{
		return this.equippedWeapon.weaponTag == uniqueTag;
	}

	/// <summary>
	/// isAmmo selects the weapon type's buy-ammo sound; otherwise the purchase sound is used.
	/// </summary>
	public string GetEquippedWeaponPurchseAudio(bool isAmmo)
	{
		return (!isAmmo) ? this.equippedWeapon.weaponType.purchaseAudioName : this.equippedWeapon.weaponType.buyAmmoAudioName;
	}

	public string GetEquippedWeaponTag()
	{
		return this.equippedWeapon.weaponTag;
	}

	/// <summary>
	/// With no weapon type set, 0 is returned.
	/// </summary>
	public int GetEquippedInGameWeaponCount()
	{
		if (this.equippedWeapon.weaponType == null)
		{
			return 0;
		}
		return this.equippedWeapon.weaponType.ingameWeaponCount;
	}

	public string GetEquippedInGameWeaponName()
	{
		if (this.equippedWeapon.weaponType == null)
		{
			return string.Empty;
		}
		return this.equippedWeapon.weaponType.GetInGameName(this.equippedWeapon.weaponTag, this.equippedWeapon.level);
	}

	public string GetEquippedFrontendWeaponName()
	{
		if (this.equippedWeapon.weaponType == null)
		{
			return string.Empty;
		}
		return this.equippedWeapon.weaponType.GetFrontendName(this.equippedWeapon.weaponTag, this.equippedWeapon.level);
	}

	public bool IsWeaponEquipped(string uniqueTag, int level)
	{
		return this.equippedWeapon.weaponTag == uniqueTag && this.equippedWeapon.level == level;
	}

	public int GetEquippedWeaponLevel()
	{
		return this.equippedWeapon.level;
	}

	public CustomisationMgr.WeaponType GetEquippedWeaponResource()
	{
		return this.equippedWeapon.weaponType;
	}

	/// <summary>
	/// Maps the equipped level to a config level. Level 0 maps to 1. A level one past the last
	/// upgrade entry returns itself. Otherwise the value comes from upgrades[level - 1]. For
	/// example, with 3 upgrades, level 4 returns 4 and level 2 returns upgrades[1].level.
	/// </summary>
	public int GetEquippedWeaponConfigLevel()
	{
		int level = this.equippedWeapon.level;
		if (level == 0)
		{
			return 1;
		}
		int upgradeIndex = level - 1;
		if (upgradeIndex == this.equippedWeapon.weaponType.upgrades.Count)
		{
			return level;
		}
		return this.equippedWeapon.weaponType.upgrades[upgradeIndex].level;
	}

	/// <summary>
	/// Unlike the name getters above, this does not check for a null weapon type.
	/// </summary>
	public string GetEquippedWeaponLocalisationKey()
	{
		return this.equippedWeapon.weaponType.GetLocalisationKey(this.equippedWeapon.weaponTag, this.equippedWeapon.level);
	}
}
