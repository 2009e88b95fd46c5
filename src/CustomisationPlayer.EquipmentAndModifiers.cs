/*
 * Manages the player's equipped weapon, worn gear and upgrade effects, and turns them into combat
 * numbers and weapon cooldowns. Weapon stats are built from the weapon type's level stats, then
 * equipped attachments, then the tattoo and loadout modifiers, and cooldown seconds are floored at
 * zero. Each weapon and level pair owns one cooldown record in weaponCooldowns, and the equipped
 * weapon holds a reference to its record, so ticking the list also updates the equipped cooldown.
 * Gear is kept per type as a list of body-slot entries. The many Get…Multiplier and Get…Modifier
 * methods scan temporaryUpgradeLoadout, temporaryUpgrades, timeBasedUpgrades or the equipped
 * tattoo's buffs for a matching ModifierUpgrade or MultiplierUpgrade.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using WeaponStats = CustomisationMgr.WeaponStats;
using ConsumedEffect = CustomisationMgr.ConsumedEffect;
using ConsumableType = CustomisationMgr.ConsumableType;

public partial class CustomisationPlayer : MonoBehaviour
{
	/// <summary>
	/// Equips the first owned weapon whose tag matches exactly and whose level is owned, then calls
	/// Save. It returns false and leaves equippedWeapon unchanged when no owned weapon matches.
	/// </summary>
	public bool EquipWeapon(string uniqueTag, int level) {
		foreach (OwnedWeapon weapon in ownedWeapons) {
			if (weapon.uniqueTag == uniqueTag && weapon.IsLevelOwned(level)) {
				equippedWeapon.weaponTag = uniqueTag;
				equippedWeapon.level = level;
				// Getting or creating the record here means EquippedWeaponCooldown is non-null
				// after any successful equip. The same object stays in weaponCooldowns, so
				// ReduceCooldownOnAllWeapons ticks it down too.
				equippedWeapon.weaponCooldown = GetOrAddWeaponCooldown(uniqueTag, level);
				
				CustomisationMgr customMgr = CustomisationMgr.GetFromCustomisationCentral();
				// When no CustomisationMgr is found, weaponType is not reassigned and keeps
				// whatever value it held before.
				if (customMgr != null) {
					customMgr.FindWeaponType(equippedWeapon.weaponTag, out equippedWeapon.weaponType);
				}
				
				Save();
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Sums the stats for the current weapon and level. Example: tattoo reload modifier 2, weapon
	/// cooldown 5, one equipped attachment adding 1 gives -2 + 5 + 1 = 4 seconds. With no weapon
	/// type, only the modifier is applied, and a negative result is clamped to 0.
	/// </summary>
	public WeaponStats GetEquippedWeaponStats() {
		WeaponStats totalStats = new WeaponStats(0, 0, 0, 0);
		// The tattoo cooldown modifier is added before the weapon's own stats, so it is counted
		// even when weaponType is null.
		totalStats.cooldownSeconds += GetWeaponCooldownModifier();

		if (equippedWeapon.weaponType != null) {
			totalStats.AddStats(equippedWeapon.weaponType.GetStats(equippedWeapon.level));
			
			List<OwnedWeaponAttachment> ownedAttachments = GetOwnedAttachments(equippedWeapon.weaponTag, equippedWeapon.level);
			foreach (OwnedWeaponAttachment ownedAttachment in ownedAttachments) {
				if (ownedAttachment.IsEquipped()) {
					WeaponStats attachmentStats = equippedWeapon.weaponType.GetAttachmentStats(ownedAttachment.GetUniqueTag(), equippedWeapon.level);
					totalStats.AddStats(attachmentStats);
				}
			}
			// The ammo pool bonus is added only when a weapon type is present, after all
			// attachments have been summed.
			totalStats.maxClip += GetAmmoPoolModifier();
		}

		if (totalStats.cooldownSeconds < 0) {
			totalStats.cooldownSeconds = 0;
		}

		return totalStats;
	}

	public WeaponStats GetEquippedWeaponBaseStats() {
		WeaponStats totalStats = new WeaponStats(0, 0, 0, 0);
		// Unlike GetEquippedWeaponStats, this has no weaponType null check and adds no attachments
		// or modifiers.
		totalStats.AddStats(equippedWeapon.weaponType.GetStats(equippedWeapon.level));
		return totalStats;
	}

	/// <summary>
	/// Does the same work as GetEquippedWeaponStats for any owned weapon level, with weapon.index
	/// as the level, but it does not add the ammo pool modifier to maxClip.
	/// </summary>
	private WeaponStats GetOwnedWeaponStats(OwnedWeaponLevel weapon) {
		WeaponStats totalStats = new WeaponStats(0, 0, 0, 0);
		totalStats.cooldownSeconds += GetWeaponCooldownModifier();

		if (weapon.weaponType != null) {
			totalStats.AddStats(weapon.weaponType.GetStats(weapon.index));
			
			List<OwnedWeaponAttachment> ownedAttachments = GetOwnedAttachments(weapon.weaponType.uniqueTag, weapon.index);
			foreach (OwnedWeaponAttachment ownedAttachment in ownedAttachments) {
				if (ownedAttachment.IsEquipped()) {
					WeaponStats attachmentStats = weapon.weaponType.GetAttachmentStats(ownedAttachment.GetUniqueTag(), weapon.index);
					totalStats.AddStats(attachmentStats);
				}
			}
		}

		if (totalStats.cooldownSeconds < 0) {
			totalStats.cooldownSeconds = 0;
		}

		return totalStats;
	}
	
	/// <summary>
	/// Returns the base table name first, followed by one entry per equipped attachment in
	/// attachment order. It returns an empty list when no weapon type is set.
	/// </summary>
	public List<string> GetEquippedWeaponEffectsTableNames() {
		List<string> effectsTableNames = new List<string>();
		
		if (equippedWeapon.weaponType != null) {
			// The base table name is added even when it is empty, while empty attachment names are
			// skipped.
			effectsTableNames.Add(equippedWeapon.weaponType.GetEffectsTableName(equippedWeapon.level));
			
			List<OwnedWeaponAttachment> ownedAttachments = GetOwnedAttachments(equippedWeapon.weaponTag, equippedWeapon.level);
			foreach (OwnedWeaponAttachment ownedAttachment in ownedAttachments) {
				if (ownedAttachment.IsEquipped()) {
					string effectsTableName = equippedWeapon.weaponType.GetAttachmentEffectsTableName(ownedAttachment.GetUniqueTag(), equippedWeapon.level);
					if (effectsTableName != string.Empty) {
						effectsTableNames.Add(effectsTableName);
					}
				}
			}
		}
		return effectsTableNames;
	}
	
	public bool HasEquippedWeapon() {
		// An empty weaponTag is the marker for "no weapon equipped".
		return equippedWeapon.weaponTag != string.Empty;
	}
	
	/// <summary>
	/// A use count of 0 means empty. Any other value counts as having ammo, negative values
	/// included, and with no weapon equipped this returns true.
	/// </summary>
	public bool HasEquippedWeaponAmmo() {
		if (HasEquippedWeapon()) {
			int weaponUses = GetWeaponUses(equippedWeapon.weaponTag, equippedWeapon.level);
			return weaponUses != 0;
		}
		return true;
	}
	
	public int GetEquippedWeaponAmmo() {
		if (HasEquippedWeapon()) {
			int ammo = GetWeaponUses(equippedWeapon.weaponTag, equippedWeapon.level);
			// A negative use count is reported as int.MaxValue, so callers see it as an unlimited
			// supply.
			return ammo >= 0 ? ammo : int.MaxValue;
		}
		return 0;
	}
	
	public bool CanEquippedWeaponBeUsed() {
		if (HasEquippedWeaponAmmo()) {
			return true;
		}
		return true;
	}
	
	public void ResetWeaponUses() {
		m_WeaponUsesThisLevel = 0;
	}
	
	/// <summary>
	/// Adds up the time reductions that apply to the equipped weapon. Temporary upgrades match
	/// either the weapon's tag or the name "Weapon", which applies to any weapon. Time-based
	/// upgrades match only the exact tag.
	/// </summary>
	private int GetEquippedWeaponCooldownReduction() {
		int reduction = 0;
		if (HasEquippedWeapon()) {
			foreach (TemporaryUpgrade upgrade in temporaryUpgrades) {
				WeaponCooldownUpgrade wc = upgrade.upgrade as WeaponCooldownUpgrade;
				if (wc != null) {
					if (wc.weaponName == equippedWeapon.weaponTag || wc.weaponName == "Weapon") {
						reduction += wc.timeReduction;
					}
				}
			}
			foreach (TimeBasedUpgrade upgrade in timeBasedUpgrades) {
				WeaponCooldownUpgrade wc = upgrade.upgrade as WeaponCooldownUpgrade;
				if (wc != null && wc.weaponName == equippedWeapon.weaponTag) {
					reduction += wc.timeReduction;
				}
			}
		}
		return reduction;
	}
	
	/// <summary>
	/// Records a use and starts the cooldown. Example: stats cooldown 4 and reduction 1 give 3
	/// seconds. A reduction of 6 would give -2, which is clamped to 0. Returns early, changing
	/// nothing, when no weapon is equipped.
	/// </summary>
	public void UseEquippedWeapon() {
		if (!HasEquippedWeapon()) {
			return;
		}
		weaponUsedLastLevel = true;
		++m_WeaponUsesThisLevel;
		// The use count is decremented before the cooldown is computed. Stats do not depend on the
		// use count, so this order does not change the cooldown value.
		DecrementWeaponUses(equippedWeapon.weaponTag, equippedWeapon.level);
		
		int cooldown = GetEquippedWeaponStats().cooldownSeconds - GetEquippedWeaponCooldownReduction();
		if (cooldown < 0) {
			cooldown = 0;
		}
		SetWeaponCooldown(equippedWeapon.weaponTag, equippedWeapon.level, cooldown);
	}
	
	/// <summary>
	/// Each call subtracts one frame's Time.deltaTime from every record and floors the result at 0.
	/// Example: 0.01 remaining with a 0.016 delta becomes 0.
	/// </summary>
	private void ReduceCooldownOnAllWeapons() {
		foreach (WeaponCooldown wc in weaponCooldowns) {
			wc.cooldownRemaining = System.Math.Max(0.0f, wc.cooldownRemaining - Time.deltaTime);
		}
	}
	
	public WeaponCooldown FindWeaponCooldown(string weaponTag, int level) {
		// Matching goes through WeaponCooldown.Equals(tag, level). Returns null when there is no
		// record, since List.Find returns the default for reference types.
		return weaponCooldowns.Find(wc => wc.Equals(weaponTag, level));
	}
	
	public bool DoesWeaponCooldownExist(string weaponTag, int level) {
		return weaponCooldowns.Any(wc => wc.Equals(weaponTag, level));
	}
	
	/// <summary>
	/// Appends without checking for an existing record. Callers that must not create duplicates
	/// should go through GetOrAddWeaponCooldown.
	/// </summary>
	public WeaponCooldown AddWeaponCooldown(string weaponTag, int level) {
		WeaponCooldown weaponCooldown = new WeaponCooldown();
		weaponCooldown.weaponTag = weaponTag;
		weaponCooldown.level = level;
		weaponCooldowns.Add(weaponCooldown);
		return weaponCooldown;
	}
	
	/// <summary>
	/// The null-coalescing call creates a record only when none exists, so each tag and level pair
	/// ends up with one record.
	/// </summary>
	public WeaponCooldown GetOrAddWeaponCooldown(string weaponTag, int level) {
		return FindWeaponCooldown(weaponTag, level) ?? AddWeaponCooldown(weaponTag, level);
	}
	
	public bool IsWeaponOnCooldown(string weaponTag, int level) {
		return weaponCooldowns.Any(wc => wc.Equals(weaponTag, level) && wc.cooldownRemaining > 0.0f);
	}
	
	/// <summary>
	/// Creates the record if needed, so setting a cooldown on a weapon that was never equipped
	/// still works. The whole seconds are stored as a float.
	/// </summary>
	public void SetWeaponCooldown(string weaponTag, int level, int fromNow) {
		WeaponCooldown weaponCooldown = GetOrAddWeaponCooldown(weaponTag, level);
		weaponCooldown.cooldownRemaining = fromNow;
	}
	
	/// <summary>
	/// Creates a record when none exists, leaving it at 0 remaining.
	/// </summary>
	public void ResetWeaponCooldown(string weaponTag, int level) {
		WeaponCooldown weaponCooldown = GetOrAddWeaponCooldown(weaponTag, level);
		weaponCooldown.cooldownRemaining = 0;
	}
	
	/// <summary>
	/// Resets only the record referenced by equippedWeapon. Before any weapon has been equipped
	/// this does nothing.
	/// </summary>
	public void ResetEquippedWeaponCoolDown() {
		if (EquippedWeaponCooldown != null) {
			EquippedWeaponCooldown.cooldownRemaining = 0;
		}
	}
	
	public bool IsEquippedWeaponOnCooldown {
		get {
			// False when no cooldown record is attached, and also once the remaining time has
			// reached exactly 0.
			return EquippedWeaponCooldown != null ? EquippedWeaponCooldown.cooldownRemaining > 0.0f : false;
		}
	}
	
	public WeaponCooldown EquippedWeaponCooldown {
		get {
			return equippedWeapon.weaponCooldown;
		}
	}
	
	public float EquippedWeaponCooldownLeft {
		get {
			return EquippedWeaponCooldown != null ? EquippedWeaponCooldown.cooldownRemaining : 0.0f;
		}
	}
	
	/// <summary>
	/// Looks up the equipped slot list for the gear type. Any other GearType value returns false.
	/// </summary>
	public bool IsGearEquipped(string uniqueTag, GearType gearType) {
		if (gearType == GearType.Accessories) {
			return IsGearEquipped(uniqueTag, equippedAccessories);
		}
		else if (gearType == GearType.Clothing) {
			return IsGearEquipped(uniqueTag, equippedClothing);
		}
		else if (gearType == GearType.Tattoos) {
			return IsGearEquipped(uniqueTag, equippedTattoos);
		}
		return false;
	}
	
	/// <summary>
	/// Compares against the tag in every body-slot entry, so a true result says nothing about which
	/// slot holds the item.
	/// </summary>
	private static bool IsGearEquipped(string uniqueTag, List<EquippedThing> equippedThings) {
		foreach (EquippedThing equippedThing in equippedThings) {
			if (equippedThing.uniqueTag == uniqueTag) {
				return true;
			}
		}		
		return false;
	}
	
	/// <summary>
	/// The item must be owned (exact, case-sensitive tag match) before it is placed in bodySlot.
	/// Returns false for unowned items or an unhandled gear type, with nothing changed.
	/// </summary>
	public bool EquipGear(string uniqueTag, GearType gearType, string bodySlot) {
		if (gearType == GearType.Accessories) {
			foreach (OwnedGearItem ownedGear in ownedAccessories) {
				if (ownedGear.uniqueTag == uniqueTag) {
					SetItemEquipped(equippedAccessories, uniqueTag, bodySlot);
					return true;
				}
			}
		}
		else if (gearType == GearType.Tattoos) {
			foreach (OwnedTattooItem ownedGear in ownedTattoos) {
				if (ownedGear.uniqueTag == uniqueTag) {
					SetItemEquipped(equippedTattoos, uniqueTag, bodySlot);
					
					// Make stuff this tattoo possibly doesn't allow into a valid state
					// (e.g. a weapon tattoo changing that affects ammo)
					SanityCheckAmmo();
					
					return true;
				}
			}
		}
		else if (gearType == GearType.Clothing) {
			foreach (OwnedGearItem ownedGear in ownedClothing) {
				if (ownedGear.uniqueTag == uniqueTag) {
					SetItemEquipped(equippedClothing, uniqueTag, bodySlot);
					return true;
				}
			}
			
		}
		return false;
	}
	
	/// <summary>
	/// Keeps one entry per body slot. An existing entry for the slot is overwritten in place,
	/// otherwise a new entry is appended. Example: equipping a second hat to the same slot replaces
	/// the first, while equipping to a new slot adds a second entry.
	/// </summary>
	private void SetItemEquipped(List<EquippedThing> equippedThings, string uniqueTag, string bodySlot) {
		foreach (EquippedThing equippedThing in equippedThings) {
			if (equippedThing.bodyPart == bodySlot) {
				equippedThing.uniqueTag = uniqueTag;
				return;
			}
		}
		equippedThings.Add(new EquippedThing(uniqueTag, bodySlot));
	}

    //get the equipped items list
    public string[] GetEquippedGearTags(GearType gearType)
    {
        // Copies the tags in list order. Slots keep their entry even when the tag inside has been
        // replaced.
        List<string> tags = new List<string>();

        List<EquippedThing> things;

        switch (gearType)
        {
            case GearType.Accessories:
                things = equippedAccessories;
                break;
            case GearType.Clothing:
                things = equippedClothing;
                break;
            case GearType.Tattoos:
                things = equippedTattoos;
                break;
            default:
                // An unrecognised gear type yields an empty array rather than null.
                things = new List<EquippedThing>();
                break;
        }

        foreach (EquippedThing e in things)
        {
            tags.Add(e.uniqueTag);
        }

        return tags.ToArray();
    }

    /// <summary>
    /// Returns all equipped tags in a fixed order: accessories, then clothing, then tattoos.
    /// </summary>
    public string[] GetEquippedGearTags()
    {
        List<string> tags = new List<string>();

        foreach (EquippedThing e in equippedAccessories)
        {
            tags.Add(e.uniqueTag);
        }
        foreach (EquippedThing e in equippedClothing)
        {
            tags.Add(e.uniqueTag);
        }
        foreach (EquippedThing e in equippedTattoos)
        {
            tags.Add(e.uniqueTag);
        }
        return tags.ToArray();
    }
    
    /// <summary>
    /// Matching ignores case through ToUpper on both sides, unlike EquipWeapon and
    /// IsWeaponUpgradeOwned, which compare exactly.
    /// </summary>
    public bool IsWeaponOwned(string uniqueTag)
    {
        string upperCaseTag = uniqueTag.ToUpper();
        foreach (OwnedWeapon ownedWeapon in ownedWeapons) {
            if (ownedWeapon.uniqueTag.ToUpper() == upperCaseTag) {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Checks only the first weapon with this exact tag. A later duplicate with the same tag is
    /// never consulted.
    /// </summary>
    public bool IsWeaponUpgradeOwned(string uniqueTag, int level)
    {
        foreach (OwnedWeapon ownedWeapon in ownedWeapons) {
            if (ownedWeapon.uniqueTag == uniqueTag) {
                return ownedWeapon.IsLevelOwned(level);
            }
        }
        return false;
    }
    
    public bool IsGearOwned(string uniqueTag, GearType gearType)
    {
        switch (gearType)
        {
            case GearType.Clothing:
                return IsThingOwned(ownedClothing, uniqueTag);
            case GearType.Accessories:
                return IsThingOwned(ownedAccessories, uniqueTag);
            case GearType.Tattoos:
                // List<OwnedTattooItem> cannot be passed where List<OwnedGearItem> is expected
                // because List<T> is not covariant. The tattoos are therefore copied into a new
                // list of the base type.
                List<OwnedGearItem> convertedLst = new List<OwnedGearItem>();
                foreach (OwnedTattooItem otattoo in ownedTattoos)
                {
                    convertedLst.Add(otattoo);
                }
                return IsThingOwned(convertedLst, uniqueTag);
        }
		return false;

	}
	
	/// <summary>
	/// Uses the same case-insensitive comparison as IsWeaponOwned.
	/// </summary>
	private bool IsThingOwned(List<OwnedGearItem> ownedThings, string uniqueTag) {
		string upperCaseTag = uniqueTag.ToUpper();
		foreach (OwnedGearItem ownedGear in ownedThings) {
			if (ownedGear.uniqueTag.ToUpper() == upperCaseTag) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Translates the shop item into an upgrade and compares it with IsTheSameAs. Permanent
	/// requests check only permanentUpgrades. Other requests check temporary upgrades and then
	/// time-based upgrades. An item that cannot be translated is never reported as equipped.
	/// </summary>
	public bool IsUpgradeEquipped(ConsumedEffect groupEffect, ConsumableType consumable, bool permanent) {
		IUpgrade upgrade = Translate(groupEffect, consumable);
		if (upgrade == null) {
			return false;
		}
		if (permanent) {
			foreach (IUpgrade ownedUpgrade in permanentUpgrades) {
				if (upgrade.IsTheSameAs(ownedUpgrade)) {
					return true;
				}
			}
			return false;
		}
		else {
			foreach (TemporaryUpgrade ownedUpgrade in temporaryUpgrades) {
				if (upgrade.IsTheSameAs(ownedUpgrade.upgrade)) {
					return true;
				}
			}

            foreach (TimeBasedUpgrade ownedUpgrade in timeBasedUpgrades)
            {
                if (upgrade.IsTheSameAs(ownedUpgrade.upgrade))
                {
                    return true;
                }
            }
		}

		return false;
	}
	
	/// <summary>
	/// The checks run in a fixed order: coming soon, then full stamina, then untranslatable, then
	/// already permanent, then no lifetime, then the floor cap. The first check that fails decides
	/// the result.
	/// </summary>
	public bool CanItemBeBought(ConsumedEffect groupEffect, ConsumableType consumable) {
		
		if (consumable.comingSoon) {
			return false;
		}
		
		IUpgrade upgrade = Translate(groupEffect, consumable);

		// Casting a null upgrade with as yields null, so this stamina check is safe to run before
		// the null check below.
		if (upgrade as StaminaUpgrade != null) {
			StaminaBridge staminaBridge = SingletonBehaviour<StaminaBridge>.Instance;
			if (staminaBridge.MaxStamina == staminaBridge.CurrentStamina) {
				return false;
			}

		}

	
		if (upgrade == null) {
			return false;
		}
		foreach (IUpgrade ownedUpgrade in permanentUpgrades) {
			if (upgrade.IsTheSameAs(ownedUpgrade)) {
				return false;
			}
		}
		
		// Items with neither a minute nor a floor lifetime can be bought again as long as they are
		// not permanently owned.
		if (consumable.lifetimeMinutes <= 0.0f && consumable.lifetimeFloors <= 0) {
			return true;
		}

		foreach (TemporaryUpgrade ownedUpgrade in temporaryUpgrades) {
			if (upgrade.IsTheSameAs(ownedUpgrade.upgrade)) {
				//number of floors active plus floors of purchase can't exceed 10
				return (ownedUpgrade.numOfLimit + consumable.lifetimeFloors <= 10);
			}
		}

        // A matching time-based upgrade, or no match in either list, both lead to the purchase
        // being allowed.
        foreach (TimeBasedUpgrade ownedUpgrade in timeBasedUpgrades)
        {
            if (upgrade.IsTheSameAs(ownedUpgrade.upgrade))
            {
                return true;
            }
        }

        return true;
	}
	
	/// <summary>
	/// Multiplies together every matching multiplier from the loadout and the time-based upgrades.
	/// Example: 1.5 and 1.2 give 1.8. With no matches the neutral value 1 is returned.
	/// </summary>
	public float GetStatsMultiplier(MultiplierToWhat multipliedStat) {
		float multiplier = 1.0f;
	 	foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == multipliedStat) {
					multiplier *= dbUpgrade.multiplier;
				}
			}
		}

		foreach (TimeBasedUpgrade upgrade in timeBasedUpgrades)
		{
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null)
			{
				if (dbUpgrade.toWhat == multipliedStat)
				{
					multiplier *= dbUpgrade.multiplier;
				}
			}
		}


        return multiplier;
	}
	
	/// <summary>
	/// Returns 0 when no upgrade affects extra level time.
	/// </summary>
	public int GetExtraTimeModifier() {
		int modifier = 0;
		// Matching extra-level-time modifiers from both lists are summed.
		foreach (TemporaryUpgrade upgrade in temporaryUpgrades) {
			ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == ModifierToWhat.ExtraLevelTime) {
					modifier += dbUpgrade.modifier;
				}
			}
		}

		foreach (TimeBasedUpgrade upgrade in timeBasedUpgrades)
		{
			ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
			if (dbUpgrade != null)
			{
				if (dbUpgrade.toWhat == ModifierToWhat.ExtraLevelTime)
				{
					modifier += dbUpgrade.modifier;
				}
			}
		}


        return modifier;
	}
	
	/// <summary>
	/// This does not check whether numOfLimit has already reached zero. The loop runs even when
	/// GetExtraTimeModifier would return 0.
	/// </summary>
	public void UseExtraTimeModifier() {
		foreach (TemporaryUpgrade upgrade in temporaryUpgrades) {
			ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == ModifierToWhat.ExtraLevelTime) {
					// Each use takes one charge from every temporary extra-level-time upgrade.
					// The flag marks the upgrade list as changed.
					--upgrade.numOfLimit;
					upgradesUpdated = true;
				}
			}
		}
	}

	/// <summary>
	/// Returns the first matching loadout modifier, with its whole-number value widened to float,
	/// or 1 when none match.
	/// </summary>
	public float GetMultiplierModifier() {
	 	foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == ModifierToWhat.Multiplier) {
					return dbUpgrade.modifier;
				}
			}
		}
		return 1.0f;
	}

	/// <summary>
	/// Reads the first match from the active loadout and defaults to 0.
	/// </summary>
	public int GetWeaponTargetCountModifier() {
	 	foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == ModifierToWhat.WeaponTargetCount) {
					return dbUpgrade.modifier;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Reads temporaryUpgrades rather than the loadout, so it shows the value from owned temporary
	/// upgrades whether or not they are loaded out.
	/// </summary>
	public int GetDisplayWeaponTargetCountModifier() {
		foreach (TemporaryUpgrade upgrade in temporaryUpgrades) {
			ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
			if (dbUpgrade != null) {
				if (dbUpgrade.toWhat == ModifierToWhat.WeaponTargetCount) {
					return dbUpgrade.modifier;
				}
			}
		}
        return 0;
	}
	
	/// <summary>
	/// Only the equipped tattoo's buffs count. The value is negated, so a reload modifier of 2
	/// shortens the cooldown by 2 seconds. Matches overwrite one another rather than add up, so the
	/// last one wins.
	/// </summary>
	public int GetWeaponCooldownModifier() {
		int modifier = 0;
        List<Upgrade> equippedActionFigureBuffs = GetEquippedTattooBuffs();
        foreach (Upgrade upgrade in equippedActionFigureBuffs)
        {
            if (upgrade != null)
            {
                ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
                if (dbUpgrade != null)
                {
                    if (dbUpgrade.toWhat == ModifierToWhat.WeaponReload)
                    {
                        modifier = -dbUpgrade.modifier;
                    }
                }
            }
        }
		return modifier;
	}

	/// <summary>
	/// Returns the first combo-score multiplier found on the equipped tattoo, or 1 when there is
	/// none.
	/// </summary>
	public float GetComboScoreMultiplier() {
        List<Upgrade> equippedActionFigureBuffs = GetEquippedTattooBuffs();
        foreach (Upgrade upgrade in equippedActionFigureBuffs) {
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null) {
				if (dbUpgrade.toWhat == MultiplierToWhat.ComboScore) {
					return dbUpgrade.multiplier;
				}
			}
		}
		return 1.0f;
	}

	public float GetHealthMultiplier() {
		foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null) {
				if (dbUpgrade.toWhat == MultiplierToWhat.Health) {
					return dbUpgrade.multiplier;
				}
			}
		}
		return 1.0f;
	}

	/// <summary>
	/// Returns 1 regardless of upgrades.
	/// </summary>
	public float GetStarRequirementMultiplier ()
	{
		return 1.0f;
		
	}

	/// <summary>
	/// Returns the first durability multiplier found on the equipped tattoo, or 1 when there is
	/// none.
	/// </summary>
	public float GetDurabilityMultiplier()
	{
        List<Upgrade> equippedActionFigureBuffs = GetEquippedTattooBuffs();
        foreach (Upgrade upgrade in equippedActionFigureBuffs)
        {
            MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
            if (dbUpgrade != null)
            {
                if (dbUpgrade.toWhat == MultiplierToWhat.Durability)
                {
                    return dbUpgrade.multiplier;
                }
            }
        }
        return 1.0f;
	}

	/// <summary>
	/// This and the following loadout getters each return the first matching upgrade's value, or a
	/// neutral default when nothing matches.
	/// </summary>
	public float GetPunchPowerMultiplier() {
		foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == MultiplierToWhat.PunchPower) {
					return dbUpgrade.multiplier;
				}
			}
		}
		return 1.0f;
	}
	
	public float GetKickPowerMultiplier() {
		foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == MultiplierToWhat.KickPower) {
					return dbUpgrade.multiplier;
				}
			}
		}
		return 1.0f;
	}

	public float GetEnemyStrengthModifier() {
		foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == MultiplierToWhat.ThugPower) {
					return dbUpgrade.multiplier;
				}
			}
		}
		return 1.0f;
	}

	/// <summary>
	/// The stored value is offset by one, so a modifier of 3 yields 2. A modifier of 1 gives the
	/// same 0 as having no upgrade.
	/// </summary>
	public int GetEndlessStartModifier() {
		foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == ModifierToWhat.EndlessStart) {
					return dbUpgrade.modifier - 1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the first matching drop-rate multiplier, or 1 when none is loaded out.
	/// </summary>
	public float GetCashBagDropRateMultiplier() {
		foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == MultiplierToWhat.CashBagDropRate) {
					return dbUpgrade.multiplier;
				}
			}
		}
		return 1.0f;
	}

	/// <summary>
	/// Unlike the first-match getters, this keeps overwriting, so the last matching loadout entry
	/// decides the value.
	/// </summary>
	public float GetCashBagContentsMultiplier() {
		float newMultiplier = 1.0f;
		foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == MultiplierToWhat.CashBagContents) {
					newMultiplier = dbUpgrade.multiplier;
				}
			}
		}

        return newMultiplier;
	}

	/// <summary>
	/// Scans the equipped tattoo buffs, with the last matching Cash modifier winning. Defaults to
	/// 0.
	/// </summary>
	public float GetCashEndModifier() {
        float modifier = 0.0f;
        List<Upgrade> equippedActionFigureBuffs = GetEquippedTattooBuffs();
        foreach (Upgrade upgrade in equippedActionFigureBuffs)
        {
            if (upgrade != null)
            {
                ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
                if (dbUpgrade != null)
                {
                    if (dbUpgrade.toWhat == ModifierToWhat.Cash)
                    {
                        modifier = dbUpgrade.modifier;
                    }
                }
            }
        }
        return modifier;
	}

	/// <summary>
	/// Sums matching AmmoPool modifiers from the tattoo buffs and the loadout together. Example: 2
	/// from the tattoo and 3 from the loadout give 5. The final cast to int truncates toward zero.
	/// </summary>
	public int GetAmmoPoolModifier() {
		float modifier = 0.0f;
		
		List<Upgrade> equippedActionFigureBuffs = GetEquippedTattooBuffs();
		foreach (Upgrade upgrade in equippedActionFigureBuffs) {
			if (upgrade != null) {
				ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
				if (dbUpgrade != null) {
					if (dbUpgrade.toWhat == ModifierToWhat.AmmoPool) {
						modifier += dbUpgrade.modifier;
					}
				}
			}
		}

        foreach (Upgrade upgrade in temporaryUpgradeLoadout)
        {
            if (upgrade != null)
            {
                ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
                if (dbUpgrade != null)
                {
                    if (dbUpgrade.toWhat == ModifierToWhat.AmmoPool)
                    {
                        modifier += dbUpgrade.modifier;
                    }
                }
            }
        }

		return (int) modifier;
	}

    public int GetRevivePriceModifier()
    {
        foreach (Upgrade upgrade in temporaryUpgradeLoadout)
        {
            ModifierUpgrade dbUpgrade = upgrade.upgrade as ModifierUpgrade;
            if (dbUpgrade != null)
            {
                if (dbUpgrade.toWhat == ModifierToWhat.RevivePrice)
                {
                    return dbUpgrade.modifier;
                }
            }
        }
        return 0;
    }

	/// <summary>
	/// Unlike the other multipliers, this defaults to 0 rather than 1 when no vending upgrade is
	/// loaded out.
	/// </summary>
	public float GetVendingPricesDiscount() {
		foreach (Upgrade upgrade in temporaryUpgradeLoadout) {
			MultiplierUpgrade dbUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (dbUpgrade != null) { 
				if (dbUpgrade.toWhat == MultiplierToWhat.VendingPrices) {
					return dbUpgrade.multiplier;
				}
			}
		}
		return 0.0f;
	}

	/// <summary>
	/// These purchase flags and weaponUsedLastLevel stay set until OnIGMFloorCompleteFinished
	/// clears all three.
	/// </summary>
	public void SetHasMadeWeaponPurchase() {
		weaponPurchasedSinceLastLevel = true;
	}
	
	public void SetHasMadeUpgradePurchase() {
		upgradePurchasedSinceLastLevel = true;
	}
	
	public bool WasWeaponUsed() {
		return weaponUsedLastLevel;
	}
	
	public bool HasMadeWeaponPurchase() {
		return weaponPurchasedSinceLastLevel;
	}
	
	public bool HasMadeUpgradePurchase() {
		return upgradePurchasedSinceLastLevel;
	}
	
	public void OnIGMFloorCompleteFinished() {
		weaponUsedLastLevel = false;
		weaponPurchasedSinceLastLevel = false;
		upgradePurchasedSinceLastLevel = false;
	}

	/// <summary>
	/// Starts from the default configuration and scales damage dealt and taken by the stats
	/// multipliers. Example: config 1.0 and attack multiplier 1.8 give 1.8.
	/// </summary>
	private void FillPlayerInitializationData(PlayerInitializationData data, DefaultPlayerConfiguration defConfig)
	{
		data.EquippedWeaponTag = GetEquippedWeaponTag();
		data.EquippedWeaponName = GetEquippedInGameWeaponName();
		data.EquippedWeaponCount = GetEquippedInGameWeaponCount();
		data.EquippedWeaponLevel = GetEquippedWeaponLevel();
		
		data.DamageMultiplier = defConfig.DamageMultiplier;
		data.DamageMultiplier *= GetStatsMultiplier(MultiplierToWhat.AttackPower);
		
		data.DamageTakenMultiplier = defConfig.DamageTakenMultiplier;
		data.DamageTakenMultiplier *= GetStatsMultiplier(MultiplierToWhat.Defence);
		
		data.PunchPowerMultiplier = defConfig.PunchPowerMultiplier;
		// The public overload overwrites these punch and kick values right after this method
		// returns.
		data.KickPowerMultiplier = defConfig.KickPowerMultiplier;

        data.VestShieldDurability = defConfig.VestShieldDurability;

        data.VestShieldHealth = defConfig.VestShieldHealth;
	}

	/// <summary>
	/// Runs only when a default configuration exists. It grants ammo for the equipped weapon,
	/// passing a fixed 10 and the current maxClip, which already includes the ammo pool modifier.
	/// </summary>
	public void DoSpecificPlayerSetup() {
		
		DefaultPlayerConfiguration defConfig = characterNames.GetDefaultPlayerConfiguration();
		if (defConfig != null) {
			
			AcceptWeaponAmmo(GetEquippedWeaponTag(), GetEquippedWeaponLevel(), 10, GetEquippedWeaponStats().maxClip);
		}
	}
	
	/// <summary>
	/// The non-config branch also sets the extra-time modifier and vest values, and it scales
	/// damage by the dojo skills. In both branches, punch and kick are set last from the loadout,
	/// so the loadout values always replace the config ones.
	/// </summary>
	public void FillPlayerInitializationData(PlayerInitializationData data) {
		DefaultPlayerConfiguration defConfig = characterNames.GetDefaultPlayerConfiguration();
		if (defConfig != null) {
			FillPlayerInitializationData(data, defConfig);
		}
		else {
			data.EquippedWeaponTag = GetEquippedWeaponTag();
			data.EquippedWeaponName = GetEquippedInGameWeaponName();
			data.EquippedWeaponCount = GetEquippedInGameWeaponCount();
			data.EquippedWeaponLevel = GetEquippedWeaponLevel();
			data.ExtraTimeModifier = GetExtraTimeModifier();

            data.VestShieldDurability = GetEquippedVestDurability();

            data.VestShieldHealth = GetEquippedVestHealthCap();
			
			data.DamageMultiplier = GetStatsMultiplier(MultiplierToWhat.AttackPower) * dojoSkills.GetAttackMultiplier();
			data.DamageTakenMultiplier = GetStatsMultiplier(MultiplierToWhat.Defence) * dojoSkills.GetDefenseMultiplier();
		}
		data.PunchPowerMultiplier = GetPunchPowerMultiplier();
		data.KickPowerMultiplier = GetKickPowerMultiplier();
	}
	
	/// <summary>
	/// These getters return the live list fields, not copies, so a caller that edits a returned
	/// list changes the player's upgrade state directly.
	/// </summary>
	public List<IUpgrade> GetPermanentBuffs() {
		return permanentUpgrades;
	}
	
	public List<TemporaryUpgrade> GetTemporaryBuffs() {
		return temporaryUpgrades;
	}

	public List<TimeBasedUpgrade> GetTimeBasedBuffs()
	{
		return timeBasedUpgrades;
	}

	public List<Upgrade> GetTemporaryBuffsLoadout()
	{
		return temporaryUpgradeLoadout;
	}

    //get the upgrades on the equipped tattoo
    public List<CustomisationPlayer.Upgrade> GetEquippedTattooBuffs()
    {
        // Builds a new list on each call from the first equipped tattoo. It returns an empty list
        // when no tattoo is equipped, and null entries are skipped.
        OwnedTattooItem currentEquipTatoo = GetEquippedTattoo();

        List<CustomisationPlayer.Upgrade> upgrades = new List<CustomisationPlayer.Upgrade>();

        if (currentEquipTatoo != null)
        {
            // Each entry is typed as TimeBasedUpgrade and stored as its base Upgrade type.
            foreach (TimeBasedUpgrade upgrade in currentEquipTatoo.Upgrades)
            {
                if (upgrade != null)
                {
                    upgrades.Add(upgrade);
                }
            }
        }

        return upgrades;
    }

    //get the equipped figure. returns null if there is no equipped figure
    public OwnedTattooItem GetEquippedTattoo()
    {
        // Uses the first non-empty tag among the equipped tattoo slots. It then returns the first
        // owned tattoo with that exact tag, or null when no tag or owner is found.
        string actionFigureTag = string.Empty;

        string[] curEquippedActionFigures = GetEquippedGearTags(GearType.Tattoos);
        OwnedTattooItem resultTattoo = null;

        foreach (string tattooTag in curEquippedActionFigures)
        {
            if (tattooTag != string.Empty)
            {
                actionFigureTag = tattooTag;
                break;
            }
        }

        if (actionFigureTag != string.Empty)
        {
            foreach (OwnedTattooItem ownTattoo in ownedTattoos)
            {
                if (ownTattoo.uniqueTag == actionFigureTag)
                {
                    resultTattoo = ownTattoo;
                    break;
                }
            }
        }

        return resultTattoo;
    }

    /// <summary>
    /// Loops without a break, so if tags repeat, the last matching tattoo decides the result.
    /// Example: 4 slots with 1 filled gives 3. An unknown ID gives 0.
    /// </summary>
    public int GetRemainingSlotsOnTattoo(string tattooID)
    {
        int result = 0;

        foreach (OwnedTattooItem ownTattoo in ownedTattoos)
        {
            if (ownTattoo.uniqueTag == tattooID)
            {
                result = ownTattoo.Slots - ownTattoo.GetSlotsFilled();
            }
        }

        return result;
    }

    //get the number of slots on the equipped tattoo
    public int GetRemainingSlotsOnEquippedTattoo()
    {
        // Returns 0 both when no tattoo is equipped and when every slot is full.
        OwnedTattooItem currentEquippedTattoo = GetEquippedTattoo();

        if (currentEquippedTattoo == null)
        {
            return 0;
        }

        return currentEquippedTattoo.Slots - currentEquippedTattoo.GetSlotsFilled();
    }

    //return the TimeBasedUpgrade Instance. can return null
    public TimeBasedUpgrade GetUpgradeOnEquippedTattooAtIndex(int index)
    {
        // Returns null when no tattoo is equipped. Otherwise the index is handled by
        // GetUpgradeAtIndex.
        OwnedTattooItem currentEquippedTattoo = GetEquippedTattoo();

        if (currentEquippedTattoo == null)
        {
            return null;
        }

        return currentEquippedTattoo.GetUpgradeAtIndex(index);
    }

    public int GetNumWornClothes()
    {
        // Counts body-slot entries rather than distinct items.
        return equippedClothing.Count;
    }

    public int GetNumOwnedClothes()
    {
        return ownedClothing.Count;
    }

    /// <summary>
    /// The list indexer throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
    /// </summary>
    public string GetWornClothes(int index)
    {
        return equippedClothing[index].uniqueTag;
    }

    public int GetNumWornAccessories()
    {
        return equippedAccessories.Count;
    }

    public int GetNumOwnedAccessories()
    {
        return ownedAccessories.Count;
    }

    /// <summary>
    /// Same index rule as GetWornClothes.
    /// </summary>
    public string GetWornAccessory(int index)
    {
        return equippedAccessories[index].uniqueTag;
    }

    public int GetNumActiveTattoos()
    {
        // Counts equipped tattoo slot entries, including any whose tag is empty.
        return equippedTattoos.Count;
    }

    public int GetNumOwnedTattoos()
    {
        return ownedTattoos.Count;
    }
}
