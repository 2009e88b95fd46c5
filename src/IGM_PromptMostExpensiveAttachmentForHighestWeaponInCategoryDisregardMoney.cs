/*
 * Action that prompts the most expensive unowned attachment for the highest owned level of the
 * weapon named by weaponCategory, ignoring the player's coins and gold. The highest level is found
 * from owned upgrades, base attachments cover level 1 and other levels use the matching upgrade's
 * attachments, with level minus one as the ownership and prompt index. A discount is applied first
 * when both discount fields are nonzero, and true is returned only when an attachment was
 * prompted.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveAttachmentForHighestWeaponInCategoryDisregardMoney : IGMActionEvent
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
        int mostExpensiveCoin = -1;
        int mostExpensiveGold = -1;
        string itemToPrompt = string.Empty;
        customisationManager.FindWeaponType(weaponCategory, out weapon);
        // Level 1 when index 0 is owned; the loop then overwrites it with each owned upgrade's
        // level field, so list order decides which owned level ends up used.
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

        // Anything other than 1, including -1 when no level is owned, searches upgrade attachment
        // lists by matching level field.
        if (highestOwned == 1)
        {
            foreach (CustomisationMgr.WeaponAttachment attachment in weapon.attachments)
            {
                if (!player.IsWeaponAttachmentOwned(weaponCategory, highestOwned - 1, attachment.uniqueTag))
                {
                    // Coin price is compared first; the gold branch runs only if that fails. Both
                    // best prices are replaced together, so after picking coin 100 with gold -1,
                    // an attachment with coin -1 and gold 40 takes over through the gold branch.
                    if (attachment.coinPrice != -1 &&
                        attachment.coinPrice > mostExpensiveCoin)
                    {
                        itemToPrompt = attachment.uniqueTag;
                        mostExpensiveCoin = attachment.coinPrice;
                        mostExpensiveGold = attachment.goldPrice;
                    }
                    else if (attachment.goldPrice != -1 &&
                        attachment.goldPrice > mostExpensiveGold)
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
                            attachment.coinPrice > mostExpensiveCoin)
                        {
                            itemToPrompt = attachment.uniqueTag;
                            mostExpensiveCoin = attachment.coinPrice;
                            mostExpensiveGold = attachment.goldPrice;
                        }
                        else if (attachment.goldPrice != -1 &&
                            attachment.goldPrice > mostExpensiveGold)
                        {
                            itemToPrompt = attachment.uniqueTag;
                            mostExpensiveCoin = attachment.coinPrice;
                            mostExpensiveGold = attachment.goldPrice;
                        }
                    }
                }
            }
        }
        // An empty tag means every candidate was owned or had no usable price.
        if (itemToPrompt != string.Empty)
        {
            // Gold discount goes before coin discount in this call; both must be nonzero.
            if (coinsDiscount != 0.0f && goldDiscount != 0.0f)
                mediator.ApplyAttachmentDiscount(itemToPrompt, goldDiscount, coinsDiscount);
            
            mediator.PromptAttachment(weaponCategory, highestOwned - 1, itemToPrompt, false);
            return true;
        }
        return false;
    }
}
