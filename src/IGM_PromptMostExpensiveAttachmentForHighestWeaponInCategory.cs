/*
 * Action that finds the highest owned level of the weapon named by weaponCategory and prompts its
 * most expensive unowned attachment the player can pay for in coins or gold. Base attachments
 * serve level 1; other levels use the attachments of upgrades with that level field. Ownership and
 * the prompt index the level minus one. It returns true only when something was prompted, after
 * applying a discount if both discount fields are nonzero.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveAttachmentForHighestWeaponInCategory : IGMActionEvent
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
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr customisationManager = CustomisationMgr.GetFromCustomisationCentral();
        FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        int highestOwned = -1;
        CustomisationMgr.WeaponType weapon;
        int coins = player.GetCurrentCoins();
        int gold = player.GetCurrentGold();
        int mostExpensiveCoin = -1;
        int mostExpensiveGold = -1;
        string itemToPrompt = string.Empty;
        customisationManager.FindWeaponType(weaponCategory, out weapon);
        // Owning index 0 means level 1; each owned upgrade at its level minus one then overwrites
        // the result, so the last owned one in list order sets it. Example: owning index 0 and the
        // level 3 upgrade's index 2 gives 3.
        if (player.IsWeaponUpgradeOwned(weaponCategory, 0))
        {
            highestOwned = 1;
        }
        foreach (CustomisationMgr.WeaponUpgrade upgrade in weapon.upgrades)
        {
            if (player.IsWeaponUpgradeOwned(weaponCategory, upgrade.level - 1))
            {
                highestOwned = upgrade.level;
            }
        }

        // With nothing owned the value stays -1, the base list is skipped and only an upgrade
        // whose level field is -1 could match.
        if (highestOwned == 1)
        {
            foreach (CustomisationMgr.WeaponAttachment attachment in weapon.attachments)
            {
                if (!player.IsWeaponAttachmentOwned(weaponCategory, highestOwned - 1, attachment.uniqueTag))
                {
                    // Price must beat the best so far and fit the balance read once at the start;
                    // coin 300 with 250 coins fails here, then its gold price gets a chance.
                    if (attachment.coinPrice != -1 &&
                        attachment.coinPrice > mostExpensiveCoin &&
                        coins >= attachment.coinPrice)
                    {
                        itemToPrompt = attachment.uniqueTag;
                        mostExpensiveCoin = attachment.coinPrice;
                        mostExpensiveGold = attachment.goldPrice;
                    }
                    else if (attachment.goldPrice != -1 &&
                        attachment.goldPrice > mostExpensiveGold &&
                        gold >= attachment.goldPrice)
                    {
                        itemToPrompt = attachment.uniqueTag;
                        mostExpensiveCoin = attachment.coinPrice;
                        mostExpensiveGold = attachment.goldPrice;
                    }
                }
            }
        }
        else
        {
            foreach (CustomisationMgr.WeaponUpgrade upgrade in weapon.upgrades)
            {
                if (upgrade.level != highestOwned)
                {
                    continue;
                }
                foreach (CustomisationMgr.WeaponAttachment attachment in upgrade.attachments)
                {
                    if (!player.IsWeaponAttachmentOwned(weaponCategory, highestOwned - 1, attachment.uniqueTag))
                    {
                        if (attachment.coinPrice != -1 &&
                            attachment.coinPrice > mostExpensiveCoin &&
                            coins >= attachment.coinPrice)
                        {
                            itemToPrompt = attachment.uniqueTag;
                            mostExpensiveCoin = attachment.coinPrice;
                            mostExpensiveGold = attachment.goldPrice;
                        }
                        else if (attachment.goldPrice != -1 &&
                            attachment.goldPrice > mostExpensiveGold &&
                            gold >= attachment.goldPrice)
                        {
                            itemToPrompt = attachment.uniqueTag;
                            mostExpensiveCoin = attachment.coinPrice;
                            mostExpensiveGold = attachment.goldPrice;
                        }
                    }
                }
            }
        }
        // An empty tag means no affordable unowned attachment was found, so nothing is prompted
        // and false is returned.
        if (itemToPrompt != string.Empty)
        {
            // Attachment discounts take gold before coins.
            if (coinsDiscount != 0.0f && goldDiscount != 0.0f)
                mediator.ApplyAttachmentDiscount(itemToPrompt, goldDiscount, coinsDiscount);
            mediator.PromptAttachment(weaponCategory, highestOwned - 1, itemToPrompt, false);
            return true;
        }
        return false;
    }
}
