/*
 * Converts consumable effects from the customisation catalogue into upgrade objects and back,
 * applies bought ammo to owned weapon levels, drives the frontend character and in-game weapon
 * setup, and offers reset and shortcut routines for debugging. Translate builds an IUpgrade from a
 * catalogue entry, TranslateGroupFromEffect maps an upgrade back to an effect group, and the ammo
 * changeover turns stored AmmoBox upgrades into per-weapon ammo counts through ApplyBoughtAmmo.
 * Frontend gear runs through ConfigCharacterDatabase into CustomCharacterManager, then
 * LoadCharacterEquippedGearFor, then AssembleFrontendCharacter, in that order. The individual
 * Clear methods each set isSaveDirty, and ClearAll follows them with a save-data reset, a save
 * and, in play mode, a reload. UpgradeBase.ParseUpgrade rebuilds a saved upgrade from a
 * caret-separated string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public partial class CustomisationPlayer : MonoBehaviour
{
    #region Buffs

    /// <summary>
    /// Builds a fresh upgrade object for one consumed effect, copying the tag, icon and value
    /// fields from the catalogue entry. Multiplier kinds read multiplierValue, while health,
    /// shield, stamina, modifier and cooldown kinds read modifierValue. Unmatched effects return
    /// null, so callers must check the result before storing it.
    /// </summary>
    private IUpgrade Translate(CustomisationMgr.ConsumedEffect groupEffect, CustomisationMgr.ConsumableType originalType)
    {
        // the mode it can be used in...
        UpgradeBase.Mode modeAvailable = UpgradeBase.Mode.Both;
        // Both-or-neither availability keeps the Both default; only a one-sided entry narrows it.
        // Example: available for Endless but not Tower gives Endless, and available for neither
        // still gives Both.
        if (originalType.IsAvailableForMode(CustomisationMgr.ConsumableType.Mode.Endless) && !originalType.IsAvailableForMode(CustomisationMgr.ConsumableType.Mode.Tower))
        {
            modeAvailable = UpgradeBase.Mode.Endless;
        }
        else if (!originalType.IsAvailableForMode(CustomisationMgr.ConsumableType.Mode.Endless) && originalType.IsAvailableForMode(CustomisationMgr.ConsumableType.Mode.Tower))
        {
            modeAvailable = UpgradeBase.Mode.Tower;
        }

        // Ammo, Health, Modifier_Shield and Stamina do not set ModeAvailable, so their upgrades
        // keep that field's default value instead of the mode worked out above.
        switch(groupEffect)
        {
            case CustomisationMgr.ConsumedEffect.Ammo:
                return new AmmoBox { weaponName = originalType.weaponName, hudIconName = originalType.hudIconName };

            case CustomisationMgr.ConsumedEffect.Multipler_Attack:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.AttackPower, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multipler_Defense:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.Defence, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multipler_Cash:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.Cash, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multipler_XP:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.XP, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Health:
                return new HealthUpgrade { uniqueID = originalType.uniqueTag, healthPoints = originalType.modifierValue , hudIconName = originalType.hudIconName };

            case CustomisationMgr.ConsumedEffect.Modifier_Shield:
                return new ShieldRefillUpgrade { uniqueID = originalType.uniqueTag, amount = originalType.modifierValue, hudIconName = originalType.hudIconName };

            case CustomisationMgr.ConsumedEffect.Stamina:
                return new StaminaUpgrade { uniqueID = originalType.uniqueTag, staminaPoints = originalType.modifierValue, hudIconName = originalType.hudIconName };

            case CustomisationMgr.ConsumedEffect.Multipler_Tattoo:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.TattooCash, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Modifer_Time:
                return new ModifierUpgrade { uniqueID = originalType.uniqueTag, toWhat = ModifierToWhat.ExtraLevelTime, modifier = originalType.modifierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };
                
            case CustomisationMgr.ConsumedEffect.Modifer_Cooldown:
                return new WeaponCooldownUpgrade { uniqueID = originalType.uniqueTag, weaponName = originalType.weaponName, timeReduction = originalType.modifierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Modifier_Multiplier:
                return new ModifierUpgrade { uniqueID = originalType.uniqueTag, toWhat = ModifierToWhat.Multiplier, modifier = originalType.modifierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Modifier_Target_Count:
                return new ModifierUpgrade { uniqueID = originalType.uniqueTag, toWhat = ModifierToWhat.WeaponTargetCount, modifier = originalType.modifierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multiplier_Combo_Score:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.ComboScore, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multiplier_Health:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.Health, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable }; 

            case CustomisationMgr.ConsumedEffect.Multiplier_Durability:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.Durability, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable }; 

            case CustomisationMgr.ConsumedEffect.Multiplier_Star_Requirement:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.StarRequirement, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multiplier_Punch_Power:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.PunchPower, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multiplier_Kick_Power:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.KickPower, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            // The three bonus effects ignore the entry's multiplierValue and use a fixed
            // multiplier of 1f with the Cash target, so their upgrades differ only by uniqueID and
            // icon.
            case CustomisationMgr.ConsumedEffect.Bonus_Cash01:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.Cash, multiplier = 1f, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Bonus_XP01:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.Cash, multiplier = 1f, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable }; 

            case CustomisationMgr.ConsumedEffect.Bonus_Gold01:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.Cash, multiplier = 1f, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Modifier_Endless_Start:
                return new ModifierUpgrade { uniqueID = originalType.uniqueTag, toWhat = ModifierToWhat.EndlessStart, modifier = originalType.modifierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multiplier_Cash_Bag_Rate:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.CashBagDropRate, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Modifier_Revive_Price:
                return new ModifierUpgrade { uniqueID = originalType.uniqueTag, toWhat = ModifierToWhat.RevivePrice, modifier = originalType.modifierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multiplier_Cash_Bag_Contents:
                return new MultiplierUpgrade { uniqueID = originalType.uniqueTag, toWhat = MultiplierToWhat.CashBagContents, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Modifier_Change_Weapon:
                return new WeaponChangeUpgrade { uniqueID = originalType.uniqueTag, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Modifier_Cash:
                return new ModifierUpgrade { toWhat = ModifierToWhat.Cash, modifier = originalType.modifierValue, uniqueID = originalType.uniqueTag, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Modifier_Ammo_Pool:
                return new ModifierUpgrade { toWhat = ModifierToWhat.AmmoPool, modifier = originalType.modifierValue, uniqueID = originalType.uniqueTag, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multiplier_Vending_Prices:
                return new MultiplierUpgrade { toWhat = MultiplierToWhat.VendingPrices, multiplier = originalType.multiplierValue, uniqueID = originalType.uniqueTag, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Multiplier_Thug_Power:
                return new MultiplierUpgrade { toWhat = MultiplierToWhat.ThugPower, multiplier = originalType.multiplierValue, uniqueID = originalType.uniqueTag, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            case CustomisationMgr.ConsumedEffect.Modifier_Reload_Weapon:
                return new ModifierUpgrade { toWhat = ModifierToWhat.WeaponReload, modifier = originalType.modifierValue, uniqueID = originalType.uniqueTag, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable };

            // Wraps a Defence multiplier in a triggerable upgrade that carries the lifetime in
            // minutes. The inner multiplier gets no uniqueID or ModeAvailable, so those stay at
            // their defaults; only the outer object carries them.
            case CustomisationMgr.ConsumedEffect.Multiplier_Defense_Triggered:
                return new TriggerableUpgrade { uniqueID = originalType.uniqueTag, hudIconName = originalType.hudIconName, ModeAvailable = modeAvailable, minuteTimeout = originalType.lifetimeMinutes, upgradeToTrigger = new MultiplierUpgrade { toWhat = MultiplierToWhat.Defence, multiplier = originalType.multiplierValue, hudIconName = originalType.hudIconName } };

            default:
                return null;
        }
    }

    /// <summary>
    /// Maps an upgrade back to its effect group by its runtime type and target, the reverse of
    /// Translate for the cases listed. Anything unmatched falls through to Ammo: multiplier targets
    /// such as VendingPrices or ThugPower, modifier targets Cash, AmmoPool and WeaponReload, and
    /// every other upgrade type. Because the bonus effects become Cash multipliers, an upgrade made
    /// from Bonus_Cash01 maps back to Multipler_Cash, not to its bonus group.
    /// </summary>
    public CustomisationMgr.ConsumedEffect TranslateGroupFromEffect(IUpgrade upgrade)
    {
        if (upgrade is MultiplierUpgrade)
        {
            var multiplier = upgrade as MultiplierUpgrade;
            switch (multiplier.toWhat)
            {
                case MultiplierToWhat.AttackPower:
                    return CustomisationMgr.ConsumedEffect.Multipler_Attack;
                case MultiplierToWhat.Cash:
                    return CustomisationMgr.ConsumedEffect.Multipler_Cash;
                case MultiplierToWhat.CashBagContents:
                    return CustomisationMgr.ConsumedEffect.Multiplier_Cash_Bag_Contents;
                case MultiplierToWhat.CashBagDropRate:
                    return CustomisationMgr.ConsumedEffect.Multiplier_Cash_Bag_Rate;
                case MultiplierToWhat.ComboScore:
                    return CustomisationMgr.ConsumedEffect.Multiplier_Combo_Score;
                case MultiplierToWhat.Defence:
                    return CustomisationMgr.ConsumedEffect.Multipler_Defense;
                case MultiplierToWhat.Durability:
                    return CustomisationMgr.ConsumedEffect.Multiplier_Durability;
                case MultiplierToWhat.Health:
                    return CustomisationMgr.ConsumedEffect.Multiplier_Health;
                case MultiplierToWhat.KickPower:
                    return CustomisationMgr.ConsumedEffect.Multiplier_Kick_Power;
                case MultiplierToWhat.PunchPower:
                    return CustomisationMgr.ConsumedEffect.Multiplier_Punch_Power;
                case MultiplierToWhat.StarRequirement:
                    return CustomisationMgr.ConsumedEffect.Multiplier_Star_Requirement;
                case MultiplierToWhat.TattooCash:
                    return CustomisationMgr.ConsumedEffect.Multipler_Tattoo;
                case MultiplierToWhat.XP:
                    return CustomisationMgr.ConsumedEffect.Multipler_XP;
            }
        }
        else if (upgrade is ModifierUpgrade)
        {
            var modifier = upgrade as ModifierUpgrade;
            if (modifier.toWhat == ModifierToWhat.EndlessStart)
            {
                return CustomisationMgr.ConsumedEffect.Modifier_Endless_Start;
            }
            if (modifier.toWhat == ModifierToWhat.ExtraLevelTime)
            {
                return CustomisationMgr.ConsumedEffect.Modifer_Time;
            }
            if (modifier.toWhat == ModifierToWhat.Multiplier)
            {
                return CustomisationMgr.ConsumedEffect.Modifier_Multiplier;
            }
            if (modifier.toWhat == ModifierToWhat.RevivePrice)
            {
                return CustomisationMgr.ConsumedEffect.Modifier_Revive_Price;
            }
            if (modifier.toWhat == ModifierToWhat.WeaponTargetCount)
            {
                return CustomisationMgr.ConsumedEffect.Modifier_Target_Count;
            }
        }
        return CustomisationMgr.ConsumedEffect.Ammo;
    }

    /// <summary>
    /// Returns the pending-change flag without clearing it; a view calls this, refreshes, then
    /// calls BuffViewUpdated so each change is handled once.
    /// </summary>
    public bool ShouldBuffViewUpdate()
    {
        return upgradesUpdated;
    }

    public void BuffViewUpdated()
    {
        this.upgradesUpdated = false;
    }


    #endregion

    #region Weapon
    /// <summary>
    /// Gives the equipped pattern tag for one owned weapon level, or an empty string when the
    /// player does not own that weapon level.
    /// </summary>
    public string GetEquippedWeaponPattern(string weaponName, int weaponLevel)
    {
        OwnedWeaponLevel level = this.FindWeaponLevel(weaponName, weaponLevel);
        if (level != null)
        {
            return level.equippedPatternTag;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the level's own attachment list rather than a copy, so changes made by the caller
    /// alter the stored data. When the level is not found a new empty list is returned, so callers
    /// can iterate without a null check.
    /// </summary>
    public List<OwnedWeaponAttachment> GetEquippedWeaponAttachments(string weaponName, int weaponLevelIndex)
    {
        OwnedWeaponLevel level = this.FindWeaponLevel(weaponName, weaponLevelIndex);
        if (level != null)
        {
            return level.ownedAttachments;
        }
        return new List<OwnedWeaponAttachment>();
    }
   
    /// <summary>
    /// Update the player ammo for an owned weapon by level.
    /// </summary>
    /// <param name="weaponName">
    /// The unique gear tag of the <see cref="string"/>.
    /// </param>
    /// <param name="level">
    /// The zero-based index of the <see cref="int"/>.
    /// </param>
    /// <param name="extraAmmo">
    /// The amount of ammo to purchase.
    /// </param>
    /// <param name="maxAmmoClip">
    /// The maximum ammo clip available.
    /// </param>
    /// <returns>
    /// true if ammo was restored, false otherwise.
    /// </returns>
    private bool ApplyBoughtAmmo(string weaponName, int level, int extraAmmo, int maxAmmoClip)
    {
        // Both sides of each tag comparison below are upper-cased, which makes the match
        // case-insensitive.
        var weaponNameAsUpperInvariant = weaponName.ToUpper();

        // If the weapon given is the generic key, recheck with the equipped weapon.
        if (weaponNameAsUpperInvariant == AnyWeaponKey && this.HasEquippedWeapon())
        {
            weaponNameAsUpperInvariant = this.GetEquippedWeaponTag().ToUpper();
        }

        foreach (OwnedWeapon weapon in this.ownedWeapons)
        {
            if (weapon.uniqueTag.ToUpper() == weaponNameAsUpperInvariant)
            {
                foreach (OwnedWeaponLevel weaponLevel in weapon.levels)
                {
                    if (weaponLevel.index == level)
                    {
                        // A negative count marks the level as unlimited; such a level is left
                        // untouched and reported as not restored.
                        if (weaponLevel.usesLeft < 0)
                        {
                            // the current level of this weapon is unlimited
                            // ... so stop here and return false
                            
                            return false; 
                        }

                        // Adds then clamps. Example: 5 uses left, 10 extra, clip of 12 gives 15,
                        // clamped to 12. A zero or negative extraAmmo skips this branch and makes
                        // the level unlimited instead.
                        if (extraAmmo > 0)
                        {
                            // ... so add the extra ammo, clamped to the maximum allowed
                            weaponLevel.usesLeft += extraAmmo;
                            weaponLevel.usesLeft = Mathf.Min(weaponLevel.usesLeft, maxAmmoClip);
                            isSaveDirty = true;
                            return true;
                            
                        }

                        // ... set to unlimited
                        weaponLevel.usesLeft = -1; // Unlimited
                        isSaveDirty = true;
                        return true;

                    }
                }
            }
        }
        // Reached when no owned weapon has the tag or no level has the given index; nothing is
        // changed and the save is not marked dirty.
        return false;
    }

    #endregion

    #region Clean up Methods
    /// <summary>
    /// Converts every stored AmmoBox upgrade into ammo on level index 0 of its weapon, then removes
    /// the boxes from both upgrade lists. Ammo is applied before each RemoveAll, since removing
    /// first would lose the weapon names. Permanent boxes pass -1, which makes that level
    /// unlimited; temporary boxes pass their numOfLimit, added when positive and unlimited
    /// otherwise. int.MaxValue as the clip means the added amount is not clamped.
    /// </summary>
    private void DoAmmoChangeVersionChangeOver()
    {
        foreach (CustomisationPlayer.IUpgrade upgrade in this.permanentUpgrades)
        {
            CustomisationPlayer.AmmoBox box = upgrade as CustomisationPlayer.AmmoBox;
            if (box != null)
            {
                ApplyBoughtAmmo(box.weaponName, 0, -1, int.MaxValue);
            }
        }
        this.permanentUpgrades.RemoveAll(delegate(CustomisationPlayer.IUpgrade x)
        {
            return (x as CustomisationPlayer.AmmoBox) != null;
        });
        foreach (CustomisationPlayer.TemporaryUpgrade temporaryUpgrade in this.temporaryUpgrades)
        {
            CustomisationPlayer.AmmoBox box = temporaryUpgrade.upgrade as CustomisationPlayer.AmmoBox;
            if (box != null)
            {
                ApplyBoughtAmmo(box.weaponName, 0, temporaryUpgrade.numOfLimit, int.MaxValue);
            }
        }
        this.temporaryUpgrades.RemoveAll(delegate(CustomisationPlayer.TemporaryUpgrade x)
        {
            return (x.upgrade as CustomisationPlayer.AmmoBox) != null;
        });
        // Marked dirty even when no box was found, so the changeover is saved on the next save
        // either way.
        this.isSaveDirty = true;
    }
    #endregion

    /// <summary>
    /// Init and BuildCharacterManagers run only on the first call per instance, guarded by
    /// oneTimeInit; the equipment set is rebuilt and the character assembled and reloaded on every
    /// call, in that order.
    /// </summary>
    public void TriggerModeSwitch()
    {
        if(!oneTimeInit)
        {
            Init();
            BuildCharacterManagers();
            oneTimeInit = true;
        }
        
        BuildCurrentEquipmentSet();
        AssembleCharacter();
        LoadSavedCustomCharacter();
    }

    public string GetFrontendCharacterName()
    {
        return characterNames.GetFrontendCharacterName();
    }

    public string GetInGameCharacterName()
    {
        return characterNames.GetInGameCharacterName();
    }

    /// <summary>
    /// Configures, loads, then assembles; loading reads what configuration has written, and
    /// assembly uses what was loaded, so the order must be kept.
    /// </summary>
    private void LoadSavedCustomCharacter()
    {
        var characterName = GetFrontendCharacterName();

        ConfigCharacterEquippedGears(characterName);
        LoadCharacterEquippedGearFor(characterName);
        AssembleFrontendCharacter();
    }

    #region Frontend Related things
    /// <summary>
    /// Pushes each equipped clothing, tattoo and accessory item into the character's database
    /// entry. Items that are not found in the catalogue, or calls made while a manager is missing,
    /// are skipped silently.
    /// </summary>
    public void ConfigCharacterEquippedGears(string character)
    {
        for (int i = 0; i < equippedClothing.Count; ++i)
        {
            ConfigCharacterDatabase(character, equippedClothing[i].uniqueTag, GearType.Clothing);
        }

        for (int i = 0; i < equippedTattoos.Count; ++i)
        {
            ConfigCharacterDatabase(character, equippedTattoos[i].uniqueTag, GearType.Tattoos);
        }

        for (int i = 0; i < equippedAccessories.Count; ++i)
        {
            ConfigCharacterDatabase(character, equippedAccessories[i].uniqueTag, GearType.Accessories);
        }
    }

    /// <summary>
    /// Does nothing when no CustomCharacterManager instance exists, so it is harmless before the
    /// manager is created.
    /// </summary>
    public void LoadCharacterEquippedGearFor(string character)
    {
        if (CustomCharacterManager.Instance == null)
        {
            return;
        }
        CustomCharacterManager.Instance.LoadElementFor(character, null);
    }

    /// <summary>
    /// Removes all loaded elements for the character; the overload below limits removal to one
    /// category.
    /// </summary>
    public void UnloadCharacterEquippedGears(string character)
    {
        if (CustomCharacterManager.Instance != null)
        {
            CustomCharacterManager.Instance.UnloadAllElementFor(character);
        }
    }

    public void UnloadCharacterEquippedGears(string character, string forCategory)
    {
        if (CustomCharacterManager.Instance != null)
        {
            CustomCharacterManager.Instance.UnloadAllElementForCategory(character, forCategory);
        }
    }

    /// <summary>
    /// Fetches and caches the catalogue manager on first use, so later calls reuse the field. The
    /// element category comes from the item's mesh name through GetCategory, and that mesh name is
    /// also the element configured under it.
    /// </summary>
    private void ConfigCharacterDatabase(string character, string gearTag, GearType gearType)
    {
        if (customisationMgr == null)
        {
            customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
        }

        if (customisationMgr == null)
        {
            return;
        }

        if (CustomCharacterManager.Instance == null)
        {
            return;
        }

        CustomisationMgr.GearItem gearItem;
        if (customisationMgr.FindGearItem(gearType, gearTag, out gearItem))
        {
            string Category = GetCategory(gearItem.inGameMeshName);

            CustomCharacterManager.Instance.ConfigureElementFor(character, Category, gearItem.inGameMeshName);
        }
    }

    /// <summary>
    /// Searches the scene for the assembler only while the cached field is null, so the search runs
    /// once per found object. When no assembler exists the call returns quietly.
    /// </summary>
    public void AssembleFrontendCharacter()
    {
        if (frontendCharacter == null)
        {
            frontendCharacter = FindObjectOfType(typeof(CustomCharacterAssembler)) as CustomCharacterAssembler;
        }

        if (frontendCharacter == null)
        {
            return;
        }

        frontendCharacter.ExternalAssembleCharacter();
    }

    /// <summary>
    /// Applies a single gear change to the frontend character with the same configure, load and
    /// assemble order as LoadSavedCustomCharacter.
    /// </summary>
    public void UpdateFrontendCharacterDatabase(string gearTag, GearType gearType)
    {
        string character = GetFrontendCharacterName();
        ConfigCharacterDatabase(character, gearTag, gearType);
        LoadCharacterEquippedGearFor(character);
        AssembleFrontendCharacter();
    }

    #endregion

    #region In-game Related things
    /// <summary>
    /// Clears every existing element for the equipped weapon first, so parts left over from a
    /// previous pattern or attachment set do not remain. The pattern goes under the fixed BaseMesh
    /// category and each attachment under the category taken from its prefab name. If the weapon
    /// type is not found, or the pattern is null, the weapon is left cleared and no attachments are
    /// configured.
    /// </summary>
    public void ConfigureInGameWeapon()
    {
        string weaponAddress = GetEquippedInGameWeaponName();
        CustomWeaponManager.Instance.ClearAllConfigFor(weaponAddress);

        // Config the first weapon pattern (the form is fixed)
        CustomisationMgr.WeaponType weaponType;
        if (customisationMgr.FindWeaponType(GetEquippedWeaponTag(), out weaponType))
        {
            int weaponLevel = this.GetEquippedWeaponLevel();
            string equippedWeaponPattern = GetEquippedWeaponPattern(weaponType.uniqueTag, weaponLevel);
            CustomisationMgr.WeaponPattern pattern = weaponType.GetPattern(equippedWeaponPattern, weaponLevel);
            if (pattern != null)
            {
                CustomWeaponManager.Instance.ConfigureElementFor(weaponAddress, "BaseMesh", pattern.skinNameFrontend);
            }
            else
            {
                return;
            }

            // Config the weapon attachments (if any)
            List<OwnedWeaponAttachment> attachments = GetEquippedWeaponAttachments(weaponType.uniqueTag, weaponLevel);
            foreach (OwnedWeaponAttachment equippedAttachment in attachments)
            {
                var attachment = weaponType.GetAttachment(equippedAttachment.GetUniqueTag(), weaponLevel);

                CustomWeaponManager.Instance.ConfigureElementFor(weaponAddress, GetCategory(attachment.attachmentPrefab), attachment.attachmentPrefab);
            }
        }
    }

    /// <summary>
    /// Derives a category from an underscore-separated name. Example: "a_Top_b" splits into three
    /// parts and gives "Top"; "Top_b" splits into two and gives "Top"; a name with no underscore,
    /// or with more than two, gives an empty string.
    /// </summary>
    private string GetCategory(string objName)
    {
        string[] parts = objName.Split('_');
        if (parts.Length == 3)
        {
            return parts[1];
        }
        else if (parts.Length == 2)
        {
            return parts[0];
        }
        else
        {
            return string.Empty;
        }
    }
    #endregion

    #region Debugging related things

    /// <summary>
    /// Resets every progress area, clears the stored social login history and wipes the persistent
    /// save data before saving. The receipt counters are not reset here. Reloading runs only while
    /// the application is playing, so an edit-time reset writes the cleared data without rebuilding
    /// the character or weapon.
    /// </summary>
    public void ClearAll()
    {
        ClearMoney();
        ClearWeapons();
        ClearClothes();
        ClearAccessories();
        ClearTattoos();
        ClearBuffs();
        ClearXP();
        ClearDojo();
        ClearFirstTwentyMinutes();
        ClearEndlessProgress();
        valuePacksBought.Clear();

        PlayerFacebookStateContainer facebookState = FacebookHistoryServiceLocator.GetFacebookStateContainer();
        facebookState.ClearFacebookLoginHistory();
        
        // The reset and save come after the field clears, so the saved state matches the cleared
        // fields before Load reads it back.
        SaveData.PlayerSaveData.Reset();
        Save();

        // Reload all data from PlayerSaveData
        if (Application.isPlaying)
        {
            Load();
            LoadSavedCustomCharacter();
            ConfigureInGameWeapon();
        }
    }

    public void ClearMoney()
    {
        this.currentCoins = 0;
        this.currentGold = 0;
        this.isSaveDirty = true;
    }

    /// <summary>
    /// Clears the authoritative equipment set, so other sets held by the container are not touched
    /// here.
    /// </summary>
    public void ClearWeapons()
    {
        equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedWeapons.Clear();
        equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.Clear();
        this.isSaveDirty = true;
    }

    /// <summary>
    /// EquipDefaultGearItem runs after both lists are emptied, so it acts on an empty owned and
    /// equipped set.
    /// </summary>
    public void ClearClothes()
    {
        equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedClothing.Clear();
        equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedClothing.Clear();

        // Add default item
        EquipDefaultGearItem(GearType.Clothing);
        this.isSaveDirty = true;
    }

    /// <summary>
    /// Unlike clothing and tattoos, accessories are cleared through the player's own fields rather
    /// than through the authoritative equipment set.
    /// </summary>
    public void ClearAccessories()
    {
        this.ownedAccessories.Clear();
        this.equippedAccessories.Clear();
        // Add default item
        EquipDefaultGearItem(GearType.Accessories);
        this.isSaveDirty = true;
    } 

    public void ClearTattoos()
    {
        equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedTattoos.Clear();
        equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedTattoos.Clear();

        // Add default item
        EquipDefaultGearItem(GearType.Tattoos);
        this.isSaveDirty = true;
    }

    public void ClearBuffs()
    {
        this.permanentUpgrades.Clear();
        this.temporaryUpgrades.Clear();
        this.timeBasedUpgrades.Clear();
        this.foundUpgrades.Clear();
        this.isSaveDirty = true;
    }

    public void ClearXP()
    {
        this.playerXPState.Clear();
        this.isSaveDirty = true;
    }

    /// <summary>
    /// Tells the dojo mediator, when one exists, to refresh, so a shown dojo view does not keep the
    /// cleared skills.
    /// </summary>
    public void ClearDojo()
    {
        this.dojoSkills.Clear();

        FrontendDojoMediator mediator = FrontendDojoMediator.GetFromCustomisationCentral();
        if (mediator != null)
        {
            mediator.ForceRefreshBecauseHardReset();
        }

        this.isSaveDirty = true;
    }

    public void ClearFirstTwentyMinutes()
    {
        this.hasCompletedFirstTwentyMinutes = false;
        this.isSaveDirty = true;
    }

    public void ClearInvalidReceipts()
    {
        this.invalidReceipts = 0;
        this.isSaveDirty = true;
    }

    public void ClearValidReceipts()
    {
        this.validReceipts = 0;
        this.isSaveDirty = true;
    }

    public void ClearFailedReceipts()
    {
        this.failedReceipts = 0;
        this.isSaveDirty = true;
    }

    public void ClearEndlessProgress()
    {
        this.endlessSaveData.HighestWaveReached = 0;
        this.isSaveDirty = true;
    }

    /// <summary>
    /// Clearing first and then adding one leaves a single point; adding first would be wiped by the
    /// clear.
    /// </summary>
    public void DownToLastStamina()
    {
        SingletonBehaviour<StaminaBridge>.Instance.ClearStamina();
        SingletonBehaviour<StaminaBridge>.Instance.AddStamina(1);
    }

    /// <summary>
    /// Records five floor entries as completed, four with third argument 0 and fourth argument 0 to
    /// 3 and one with 1 and 0, then sets the completion flag.
    /// </summary>
    public void CompleteFirstTwentyMinutes()
    {

        SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 0, 0, new LevelProgressionData.FloorCompletionData(0, 0, true, false, 0));
        SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 0, 1, new LevelProgressionData.FloorCompletionData(0, 0, true, false, 0));
        SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 0, 2, new LevelProgressionData.FloorCompletionData(0, 0, true, false, 0));
        SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 0, 3, new LevelProgressionData.FloorCompletionData(0, 0, true, false, 0));
        SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 1, 0,new LevelProgressionData.FloorCompletionData(0, 0, true, false, 0));

        SetHasCompletedFirstTwentyMinutes(true);
    }

    // additional challenge event for powerups
    private void NotifyChallengeMode(int coinEarned)
	{
		if(SingletonBehaviour<EventDistributor>.Instance == null)
		{
			return;
		}
		
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Collect, GameplayEvent.PurchasedThing.Cash, coinEarned));
	}
	
    #endregion

    public abstract partial class UpgradeBase
    {
        protected UpgradeBase()
        {
        }

        /// <summary>
        /// Maps a saved type name to an empty upgrade object. Only these five exact, case-sensitive
        /// names produce an object; any other name returns null.
        /// </summary>
        private static IUpgrade Create(string buffName)
        {
            if (buffName == "Multiplier")
            {
                return new CustomisationPlayer.MultiplierUpgrade();
            }
            if (buffName == "AmmoBox")
            {
                return new CustomisationPlayer.AmmoBox();
            }
            if (buffName == "Health")
            {
                return new CustomisationPlayer.HealthUpgrade();
            }
            if (buffName == "Modifier")
            {
                return new CustomisationPlayer.ModifierUpgrade();
            }
            if (buffName == "WeaponCooldown")
            {
                return new WeaponCooldownUpgrade();
            }
            return null;
        }

        /// <summary>
        /// Splits on '^' and uses the first field to choose the type. Example: "Multiplier^..."
        /// gives a MultiplierUpgrade. The whole array, type name included, is handed to Load, so
        /// each Load reads its own fields from index 1 on. An unknown type name yields null rather
        /// than an exception.
        /// </summary>
        public static IUpgrade ParseUpgrade(string saveStr)
        {
            string[] data = saveStr.Split(new char[] { '^' });
            if (data.Length < 1)
            {
                return null;
            }
            string buffName = data[0];
            CustomisationPlayer.IUpgrade upgrade = CustomisationPlayer.UpgradeBase.Create(buffName);
            if (upgrade != null)
            {
                upgrade.Load(data);
                return upgrade;
            }
            return null;
        }

        /// <summary>
        /// Which game modes the upgrade applies in; Translate sets it from the catalogue entry's
        /// mode availability.
        /// </summary>
        public CustomisationPlayer.UpgradeBase.Mode ModeAvailable;

        public bool IsEndlessOnly = false;

        /// <summary>
        /// Defaults to an empty string rather than null, so string operations on it are safe until
        /// another value is assigned.
        /// </summary>
        public string uniqueID = string.Empty;

        public string hudIconName = string.Empty;
    }
}
