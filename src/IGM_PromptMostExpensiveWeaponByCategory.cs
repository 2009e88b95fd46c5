/*
 * Action that prompts the priciest unowned, affordable, star-unlocked purchase of the weapon type
 * whose tag equals weaponCategory, either its base at level 0 or an upgrade at its position count
 * from 1. Prompt and discount use weaponCategory directly, and true comes back only when a level
 * was found.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveWeaponByCategory : IGMActionEvent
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
        int currentCoins = player.GetCurrentCoins();
        int currentGold = player.GetCurrentGold();
        int stars = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();
        // Declared outside the loop, so the count carries on across every weapon type whose tag
        // matches.
        int upgradeLevel = 0;
        int weaponLevel = -1;
        int currentCoinPrice = -1;
        int lowestGoldPrice = -1;

        foreach (CustomisationMgr.WeaponType weapon in customisationManager.allWeaponTypes)
        {
            // Exact string match; other weapon types are skipped before any price or star check.
            if (weapon.uniqueTag != weaponCategory)
            {
                continue;
            }
            if (weapon.starPrice <= stars)
            {
                // There is no explicit -1 filter, yet a -1 price never passes: the best prices
                // start at -1 and only take prices of picked items, so -1 can't be strictly
                // greater than them.
                if (weapon.coinPrice > currentCoinPrice &&
                    weapon.coinPrice <= currentCoins)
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
                    if (weapon.goldPrice <= currentGold)
                    {
                        if (!player.IsWeaponUpgradeOwned(weapon.uniqueTag, 0))
                        {
                            weaponLevel = 0;
                            currentCoinPrice = weapon.coinPrice;
                            lowestGoldPrice = weapon.goldPrice;
                        }
                    }
                }
            }
            foreach (CustomisationMgr.WeaponUpgrade upgrade in weapon.upgrades)
            {
                upgradeLevel++;
                if (upgrade.starPrice <= stars)
                {
                    if (upgrade.coinPrice > currentCoinPrice &&
                    upgrade.coinPrice <= currentCoins &&
                    !player.IsWeaponUpgradeOwned(weapon.uniqueTag, upgradeLevel))
                    {
                        weaponLevel = upgradeLevel;
                        currentCoinPrice = upgrade.coinPrice;
                        lowestGoldPrice = upgrade.goldPrice;
                    }
                    // Runs after the coin test on the same upgrade, so when that upgrade won by
                    // coin this test compares against its own gold price just stored and fails.
                    if (upgrade.goldPrice > lowestGoldPrice &&
                        upgrade.goldPrice <= currentGold &&
                        !player.IsWeaponUpgradeOwned(weapon.uniqueTag, upgradeLevel))
                    {
                        weaponLevel = upgradeLevel;
                        currentCoinPrice = upgrade.coinPrice;
                        lowestGoldPrice = upgrade.goldPrice;
                    }
                }
            }
        }

        // -1 means nothing qualified; the base is level 0, so any pick is 0 or more.
        if (weaponLevel != -1)
        {

            // Coins before gold for weapon discounts; both must be nonzero.
            if (coinsDiscount != 0.0f && goldDiscount != 0.0f)
                mediator.ApplyDiscount(weaponCategory, weaponLevel, coinsDiscount, goldDiscount);

            mediator.PromptItem(weaponCategory, weaponLevel, false);
            return true;
        }
        return false;
    }
}
