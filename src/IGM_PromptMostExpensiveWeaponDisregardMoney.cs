/*
 * Action that scans all weapon types and prompts the priciest unowned base weapon or upgrade whose
 * star price is met, without checking coins or gold. Base weapons count as level 0 and upgrades as
 * their position from 1. Prices of -1 are skipped, and the best coin and gold prices always come
 * from the current pick. A discount is applied first when both discount fields are nonzero, and
 * true means something was prompted.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveWeaponDisregardMoney : IGMActionEvent
{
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
        string weaponToPrompt = string.Empty;
        int weaponLevel = -1;
        int currentCoinPrice = -1;
        int lowestGoldPrice = -1;

        foreach (CustomisationMgr.WeaponType weapon in customisationManager.allWeaponTypes)
        {
            // Position counter reset per weapon; it, not the upgrade's level field, is the
            // ownership and prompt level.
            int maxUpgradeLevel = 0;
            if (weapon.starPrice <= stars)
            {
                // Coin test first, gold only if it fails. Example: after a pick with coin 500 and
                // gold -1, a base with coin -1 and gold 30 wins on gold because 30 beats -1.
                if (weapon.coinPrice != -1 &&
                    weapon.coinPrice > currentCoinPrice)
                {
                    if (!player.IsWeaponUpgradeOwned(weapon.uniqueTag, 0))
                    {
                        weaponToPrompt = weapon.uniqueTag;
                        weaponLevel = 0;
                        currentCoinPrice = weapon.coinPrice;
                        lowestGoldPrice = weapon.goldPrice;
                    }
                }
                else if (weapon.goldPrice != -1 &&
                    weapon.goldPrice > lowestGoldPrice)
                {
                    if (!player.IsWeaponUpgradeOwned(weapon.uniqueTag, 0))
                    {
                        weaponToPrompt = weapon.uniqueTag;
                        weaponLevel = 0;
                        currentCoinPrice = weapon.coinPrice;
                        lowestGoldPrice = weapon.goldPrice;
                    }
                }
            }
            foreach (CustomisationMgr.WeaponUpgrade upgrade in weapon.upgrades)
            {
                maxUpgradeLevel++;
                // Star gating is per upgrade, so an upgrade can qualify when its weapon's base is
                // locked.
                if (upgrade.starPrice <= stars)
                {
                    if (upgrade.coinPrice != -1 &&
                    upgrade.coinPrice > currentCoinPrice &&
                    !player.IsWeaponUpgradeOwned(weapon.uniqueTag, maxUpgradeLevel))
                    {
                        weaponToPrompt = weapon.uniqueTag;
                        weaponLevel = maxUpgradeLevel;
                        currentCoinPrice = upgrade.coinPrice;
                        lowestGoldPrice = upgrade.goldPrice;
                    }
                    // Separate from the coin test, so a coin-only pick storing gold -1 lets a
                    // later gold-priced upgrade replace it.
                    if (upgrade.goldPrice != -1 &&
                        upgrade.goldPrice > lowestGoldPrice &&
                        !player.IsWeaponUpgradeOwned(weapon.uniqueTag, maxUpgradeLevel))
                    {
                        weaponToPrompt = weapon.uniqueTag;
                        weaponLevel = maxUpgradeLevel;
                        currentCoinPrice = upgrade.coinPrice;
                        lowestGoldPrice = upgrade.goldPrice;
                    }
                }
            }
        }

        // The tag and level are always set together, so either check alone would catch the no-pick
        // case.
        if (weaponToPrompt != string.Empty &&
            weaponLevel != -1)
        {
            if (coinsDiscount != 0.0f && goldDiscount != 0.0f)
                mediator.ApplyDiscount(weaponToPrompt, weaponLevel, coinsDiscount, goldDiscount);

            mediator.PromptItem(weaponToPrompt, weaponLevel, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks up level 0 on the weapon itself and higher levels by upgrade level field, the last
    /// match winning; -1 for both when nothing matches.
    /// </summary>
    void GetPrices(CustomisationMgr.WeaponType type, int weaponLevel, out int coinPrice, out int goldPrice)
    {
        coinPrice = -1;
        goldPrice = -1;
        if (weaponLevel == 0)
        {
            coinPrice = type.coinPrice;
            goldPrice = type.goldPrice;
            return;
        }

        foreach (CustomisationMgr.WeaponUpgrade weaponUpgrade in type.upgrades)
        {
            if (weaponUpgrade.level == weaponLevel)
            {
                coinPrice = weaponUpgrade.coinPrice;
                goldPrice = weaponUpgrade.goldPrice;
            }
        }
    }
}
