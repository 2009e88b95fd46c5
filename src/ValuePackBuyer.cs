/*
 * Grants the contents of a value pack to the persistent player. BuyValuePack runs vests, tattoos,
 * weapons, attachments and patterns in that order, then adds the pack's coin and gold contents and
 * marks the pack index as bought. Vests, tattoos and weapons are skipped when already owned.
 * Attachments and patterns are granted for the pack's first weapon, at the level set by its first
 * upgrade index. Weapon, attachment and pattern grants ask the weapon equipper to refresh the idle
 * weapon.
 */
using UnityEngine;

public class ValuePackBuyer : MonoBehaviour
{
    /// <summary>
    /// Used by every weapon, attachment and pattern grant, so it must be assigned before a pack
    /// containing any of those is bought.
    /// </summary>
    public FrontendCharacterWeaponEquipper weaponEquipper;
    CustomisationMgr customisationManager;
    CustomisationPlayer customisationPlayer;

    public int ValuePackCount
    {
        get { return customisationManager.allValuePacks.Count; }
    }

    void Awake()
    {
        customisationManager = CustomisationMgr.GetFromCustomisationCentral();
        customisationPlayer = CustomisationPlayer.GetPersistentInstance();
    }

    public bool BuyValuePack(ValuePack pack, int packIndex)
    {
        // Weapons are granted before attachments and patterns, so the weapon is owned when its
        // attachments and patterns are accepted and equipped. The method returns true whenever it
        // completes.
        BuyVests(pack);
        BuyTattoos(pack);
        BuyWeapons(pack);
        BuyAttachments(pack);
        BuyPatterns(pack);
        // Currency content is added on every purchase, even when every item in the pack was
        // already owned.
        customisationPlayer.AddCoinEarned(pack.CashContent);
        customisationPlayer.AddGoldEarned(pack.GoldContent);
        customisationPlayer.SetValuePackBought(packIndex, true);
        return true;
    }

    void BuyWeapons(ValuePack pack)
    {
        for (int x = 0; x < pack.weaponIndices.Count; x++)
        {
            int weaponIndex = pack.weaponIndices[x];
            // weaponUpgradeIndices is read in step with weaponIndices, so it needs at least as
            // many entries; -1 at a position means the plain weapon.
            int weaponUpgradeIndex = pack.weaponUpgradeIndices[x];
            CustomisationMgr.WeaponType weaponType = customisationManager.allWeaponTypes[weaponIndex];
            if (weaponUpgradeIndex == -1)
            {
                if (!customisationPlayer.IsWeaponOwned(weaponType.uniqueTag))
                {
                    // The weapon is accepted with its first pattern and then equipped, so the
                    // weapon type needs at least one pattern.
                    customisationPlayer.AcceptWeaponLevel(weaponType.uniqueTag, 0, weaponType.patterns[0].uniqueTag, true);
                    customisationPlayer.EquipWeapon(weaponType.uniqueTag, 0);
                    weaponEquipper.ForceIdleWeaponRefresh();
                }
            }
            else
            {
                CustomisationMgr.WeaponUpgrade weaponUpgrade = weaponType.upgrades[weaponUpgradeIndex];
                // Player records use a zero-based level, so an upgrade with level 3 is checked,
                // stored and equipped as level 2; the plain weapon is level 0.
                if (!customisationPlayer.IsWeaponUpgradeOwned(weaponType.uniqueTag, weaponUpgrade.level - 1))
                {
                    customisationPlayer.AcceptWeaponLevel(weaponType.uniqueTag, weaponUpgrade.level - 1, weaponUpgrade.patterns[0].uniqueTag, true);
                    customisationPlayer.EquipWeapon(weaponType.uniqueTag, weaponUpgrade.level - 1);
                    weaponEquipper.ForceIdleWeaponRefresh();
                }
            }

            // The event is raised for every weapon entry, owned or not, carrying the upgrade index
            // plus one: -1 gives 0 for the plain weapon, and index 1 gives 2.
            SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(
                new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Weapon, weaponUpgradeIndex + 1)
            );          
            
        }
    }

    void BuyVests(ValuePack pack)
    {
        foreach (int index in pack.vestIndices)
        {
            CustomisationMgr.GearItem vest = customisationManager.allClothingItemTypes[index];
            if (!customisationPlayer.IsGearOwned(vest.uniqueTag, CustomisationPlayer.GearType.Clothing))
            {
                // The vest is accepted with its durability and shield values, equipped in its part
                // slot, announced, and then synced to the frontend character data.
                customisationPlayer.AcceptBoughtGear(vest.uniqueTag, CustomisationPlayer.GearType.Clothing, vest.partTag, vest.durability, vest.shieldProtection);
                customisationPlayer.EquipGear(vest.uniqueTag, CustomisationPlayer.GearType.Clothing, vest.partTag);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(
                    new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Clothing, 0)
                );

                customisationPlayer.UpdateFrontendCharacterDatabase(vest.uniqueTag, CustomisationPlayer.GearType.Clothing);
            }

        }
    }

    void BuyTattoos(ValuePack pack)
    {
        foreach (int index in pack.tattooIndices)
        {
            CustomisationMgr.GearItem tattoo = customisationManager.allTattooItemTypes[index];
            if (!customisationPlayer.IsGearOwned(tattoo.uniqueTag, CustomisationPlayer.GearType.Tattoos))
            {
                // Tattoos pass their slot count and default perks when accepted; the ownership
                // check and the equip step use the tattoo gear type.
                customisationPlayer.AcceptBoughtTattoo(tattoo.partTag, tattoo.uniqueTag, tattoo.maxSlots, tattoo.defaultPerks);
                customisationPlayer.EquipGear(tattoo.uniqueTag, CustomisationPlayer.GearType.Tattoos, tattoo.partTag);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(
                    new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Tattoo, 0)
                );

                customisationPlayer.UpdateFrontendCharacterDatabase(tattoo.uniqueTag, CustomisationPlayer.GearType.Tattoos);
            }
        }
    }

    void BuyAttachments(ValuePack pack)
    {
        // Packs with no attachments return before reading weaponIndices, so they need no weapon
        // entry for this step.
        if (pack.attachmentIndices.Count <= 0)
            return;
        CustomisationMgr.WeaponType weapon = customisationManager.allWeaponTypes[pack.weaponIndices[0]];
        string weaponUniqueTag = weapon.uniqueTag;
        for (int i = 0; i < pack.attachmentIndices.Count; i++)
        {
            int upgradeLevel;
            string attachmentsUniqueTag;
            float purchaseXPBonus;
            // Only the first upgrade index decides where attachments come from: the weapon itself
            // at level 0, or that upgrade at its level minus one.
            if (pack.weaponUpgradeIndices[0] == -1)
            {
                // Weapon has no upgrades, so attachemnts require only weapon
                upgradeLevel = 0;
                CustomisationMgr.WeaponAttachment attachment = weapon.attachments[pack.attachmentIndices[i]];
                purchaseXPBonus = attachment.purchaseXPBonus;
                attachmentsUniqueTag = attachment.uniqueTag;
            }
            else
            {
                // Has upgrade
                CustomisationMgr.WeaponUpgrade upgrade = weapon.upgrades[pack.weaponUpgradeIndices[0]];
                upgradeLevel = upgrade.level - 1;
                CustomisationMgr.WeaponAttachment attachment = upgrade.attachments[pack.attachmentIndices[i]];
                purchaseXPBonus = attachment.purchaseXPBonus;
                attachmentsUniqueTag = attachment.uniqueTag;
            }
            // Unlike weapons, attachments are accepted and equipped without an ownership check,
            // and each one applies its XP purchase bonus.
            customisationPlayer.AcceptWeaponAttachment(weaponUniqueTag, upgradeLevel, attachmentsUniqueTag);
            customisationPlayer.EquipWeaponAttachment(weaponUniqueTag, upgradeLevel, attachmentsUniqueTag);
            customisationPlayer.ApplyXPPurchaseBonus(purchaseXPBonus);
            weaponEquipper.ForceIdleWeaponRefresh();
        }
    }

    void BuyPatterns(ValuePack pack)
    {
        // Patterns follow the same rules as attachments: the first weapon, the first upgrade
        // index, no ownership check, and one XP bonus and weapon refresh per pattern.
        if (pack.patternIndices.Count <= 0)
            return;
        CustomisationMgr.WeaponType weapon = customisationManager.allWeaponTypes[pack.weaponIndices[0]];
        string weaponUniqueTag = weapon.uniqueTag;
        for (int i = 0; i < pack.patternIndices.Count; i++)
        {
            int upgradeLevel;
            string patternUniqueTag;
            float purchaseXPBonus;
            if (pack.weaponUpgradeIndices[0] == -1)
            {
                // Weapon has no upgrades, so patterns require only weapon
                upgradeLevel = 0;
                CustomisationMgr.WeaponPattern pattern = weapon.patterns[pack.patternIndices[i]];
                purchaseXPBonus = pattern.purchaseXPBonus;
                patternUniqueTag = pattern.uniqueTag;
            }
            else
            {
                // Has upgrade
                CustomisationMgr.WeaponUpgrade upgrade = weapon.upgrades[pack.weaponUpgradeIndices[0]];
                upgradeLevel = upgrade.level - 1;
                CustomisationMgr.WeaponPattern pattern = upgrade.patterns[pack.patternIndices[i]];
                purchaseXPBonus = pattern.purchaseXPBonus;
                patternUniqueTag = pattern.uniqueTag;
            }
            customisationPlayer.AcceptWeaponPattern(weaponUniqueTag, upgradeLevel, patternUniqueTag);
            customisationPlayer.EquipWeaponPattern(weaponUniqueTag, upgradeLevel, patternUniqueTag);
            customisationPlayer.ApplyXPPurchaseBonus(purchaseXPBonus);
            weaponEquipper.ForceIdleWeaponRefresh();
        }
    }
}
