/*
 * Action that prompts the priciest unowned, star-unlocked base or upgrade of the weapon type
 * tagged weaponCategory, ignoring the player's coins and gold. The base is level 0 and upgrades
 * count from 1 by position. A discount is applied first when both discount fields are nonzero, and
 * true is returned only when a level was chosen.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveWeaponInCategoryDisregardMoney : IGMActionEvent
{
    public string weaponCategory;
    public float coinsDiscount;
    public float goldDiscount;
    public override bool Execute()
    {
        GameObject customisationCentral = GameObject.Find("CustomisationCentral");
        if (!customisationCentral)
        {
            return false;
        }
        CustomisationMgr customisationManager = CustomisationMgr.GetFromCustomisationCentral();
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        int stars = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();
        // Lives outside the weapon loop, so it keeps counting over every weapon type with the
        // matching tag.
        int upgradeLevel = 0;
        int weaponLevel = -1;
        int currentCoinPrice = -1;
        int lowestGoldPrice = -1;

        foreach (CustomisationMgr.WeaponType weapon in customisationManager.allWeaponTypes)
        {
            if (weapon.uniqueTag != weaponCategory)
            {
                continue;
            }
            if (weapon.starPrice <= stars)
            {
                // Gold is tried only when the base's coin price doesn't beat the best so far; with
                // no prior pick that best is -1, so any coin price of 0 or more takes the coin
                // branch.
                if (weapon.coinPrice > currentCoinPrice)
                {
                    if (!player.IsWeaponUpgradeOwned(weapon.uniqueTag, 0))
                    {
                        weaponLevel = 0;
                        currentCoinPrice = weapon.coinPrice;
                        lowestGoldPrice = weapon.goldPrice;
                    }
                }
                else if (weapon.goldPrice > lowestGoldPrice)
                {
                    if (!player.IsWeaponUpgradeOwned(weapon.uniqueTag, 0))
                    {
                        weaponLevel = 0;
                        currentCoinPrice = weapon.coinPrice;
                        lowestGoldPrice = weapon.goldPrice;
                    }
                }
            }
            foreach (CustomisationMgr.WeaponUpgrade upgrade in weapon.upgrades)
            {
                upgradeLevel++;
                if (upgrade.starPrice <= stars)
                {
                    if (upgrade.coinPrice > currentCoinPrice &&
                    !player.IsWeaponUpgradeOwned(weapon.uniqueTag, upgradeLevel))
                    {
                        weaponLevel = upgradeLevel;
                        currentCoinPrice = upgrade.coinPrice;
                        lowestGoldPrice = upgrade.goldPrice;
                    }
                    // Checked after the coin test on the same upgrade; against the gold price it
                    // just stored, it can't pick the same upgrade twice.
                    if (upgrade.goldPrice > lowestGoldPrice &&
                        !player.IsWeaponUpgradeOwned(weapon.uniqueTag, upgradeLevel))
                    {
                        weaponLevel = upgradeLevel;
                        currentCoinPrice = upgrade.coinPrice;
                        lowestGoldPrice = upgrade.goldPrice;
                    }
                }
            }
        }

        // -1 means every candidate was owned or star-locked, or no tag matched.
        if (weaponLevel != -1)
        {
            if (coinsDiscount != 0.0f && goldDiscount != 0.0f)
                mediator.ApplyDiscount(weaponCategory, weaponLevel, coinsDiscount, goldDiscount);
            
            // The prompt uses the category tag, which equals the chosen weapon's tag.
            mediator.PromptItem(weaponCategory, weaponLevel, false);
            return true;
        }
        return false;
    }
}
