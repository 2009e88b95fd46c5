/*
 * Action that scans every weapon type for the priciest unowned base weapon or upgrade the player
 * has the stars and money for, then prompts it through the weapons mediator. Candidates are the
 * base at level 0 and each upgrade at its position count from 1. The coin and gold prices kept are
 * those of the current pick, and a later candidate must beat one of them. A discount is applied
 * first when both discount fields are nonzero.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveWeapon : IGMActionEvent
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
        int currentCoins = player.GetCurrentCoins();
        int currentGold = player.GetCurrentGold();
        int stars = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();
        string weaponToPrompt = string.Empty;
        int weaponLevel = -1;
        int currentCoinPrice = -1;
        int lowestGoldPrice = -1;

        foreach (CustomisationMgr.WeaponType weapon in customisationManager.allWeaponTypes)
        {
            // Restarts per weapon so the first upgrade in each list is level 1, regardless of its
            // level field.
            int upgradeLevel = 0;
            if (weapon.starPrice <= stars)
            {
                // For the base, gold is only tried when the coin test fails, including when the
                // coin price is above the balance.
                if (weapon.coinPrice != -1 &&
                    weapon.coinPrice > currentCoinPrice &&
                    weapon.coinPrice <= currentCoins)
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
                    if (weapon.goldPrice <= currentGold)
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
            }
            // Upgrades are checked even when the base is star-locked; each upgrade has its own
            // star price.
            foreach (CustomisationMgr.WeaponUpgrade upgrade in weapon.upgrades)
            {
                upgradeLevel++;
                if (upgrade.starPrice <= stars)
                {
                    if (upgrade.coinPrice != -1 &&
                    upgrade.coinPrice > currentCoinPrice &&
                    upgrade.coinPrice <= currentCoins &&
                    !player.IsWeaponUpgradeOwned(weapon.uniqueTag, upgradeLevel))
                    {
                        weaponToPrompt = weapon.uniqueTag;
                        weaponLevel = upgradeLevel;
                        currentCoinPrice = upgrade.coinPrice;
                        lowestGoldPrice = upgrade.goldPrice;
                    }
                    // Not an else: an upgrade just picked by coin is tested again on gold, but its
                    // own gold price can't beat itself, so a second pick needs the last pick's
                    // gold exceeded. Example: after a pick with coin 200 and gold 5, an affordable
                    // upgrade with gold 20 replaces it.
                    if (upgrade.goldPrice != -1 &&
                        upgrade.goldPrice > lowestGoldPrice)
                    {
                        if (upgrade.goldPrice <= currentGold &&
                        !player.IsWeaponUpgradeOwned(weapon.uniqueTag, upgradeLevel))
                        {
                            weaponToPrompt = weapon.uniqueTag;
                            weaponLevel = upgradeLevel;
                            currentCoinPrice = upgrade.coinPrice;
                            lowestGoldPrice = upgrade.goldPrice;
                        }
                    }
                }
            }
        }

        if (weaponToPrompt != string.Empty &&
            weaponLevel != -1)
        {

            // Weapon discounts take coins before gold.
            if (coinsDiscount != 0.0f && goldDiscount != 0.0f)
                mediator.ApplyDiscount(weaponToPrompt, weaponLevel, coinsDiscount, goldDiscount);

            mediator.PromptItem(weaponToPrompt, weaponLevel, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the base prices for level 0, otherwise the prices of the last upgrade whose level
    /// field matches, or -1 for both when none does.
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
