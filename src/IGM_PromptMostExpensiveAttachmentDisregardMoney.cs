/*
 * Action that picks an unowned attachment for the player's equipped weapon and prompts it through
 * the weapons mediator without checking whether the player can afford it. Equipped level 1
 * searches the weapon's base attachment list; any other level searches the attachments of upgrades
 * whose level field equals it. Ownership and the prompt both use the equipped level minus one as
 * the index. A discount is applied to the chosen attachment first when both discount fields are
 * nonzero.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveAttachmentDisregardMoney : IGMActionEvent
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
        FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr customisationManager = CustomisationMgr.GetFromCustomisationCentral();
        string weaponTag = player.GetEquippedWeaponTag();
        int weaponLevel = player.GetEquippedWeaponConfigLevel();
        CustomisationMgr.WeaponType weapon;
        customisationManager.FindWeaponType(weaponTag, out weapon);
        int mostExpensiveCoin = -1;
        int mostExpensiveGold = -1;
        string attachmentToPrompt = string.Empty;
        // Level 1 maps to the base attachments; a level with no matching upgrade leaves the search
        // empty and nothing is prompted.
        if (weaponLevel == 1)
        {
            foreach (CustomisationMgr.WeaponAttachment attachment in weapon.attachments)
            {
                if (!player.IsWeaponAttachmentOwned(weaponTag, weaponLevel - 1, attachment.uniqueTag))
                {
                    // A coin-priced attachment wins when its price beats the best coin price so
                    // far; only when that test fails is its gold price tried against the best gold
                    // price. Each pick stores both prices, so a coin pick whose gold is -1 lets
                    // any later gold-only attachment replace it: coin 100 then gold 50 ends on the
                    // gold one.
                    if (attachment.coinPrice != -1 &&
                        attachment.coinPrice > mostExpensiveCoin)
                    {
                        attachmentToPrompt = attachment.uniqueTag;
                        mostExpensiveCoin = attachment.coinPrice;
                        mostExpensiveGold = attachment.goldPrice;
                    }
                    else if (attachment.goldPrice != -1 &&
                        attachment.goldPrice > mostExpensiveGold)
                    {
                        attachmentToPrompt = attachment.uniqueTag;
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
                if (upgrade.level != weaponLevel)
                {
                    continue;
                }
                foreach (CustomisationMgr.WeaponAttachment attachment in upgrade.attachments)
                {
                    if (player.IsWeaponAttachmentOwned(weaponTag, weaponLevel - 1, attachment.uniqueTag))
                    {
                        continue;
                    }
                    if (attachment.coinPrice != -1 &&
                        attachment.coinPrice > mostExpensiveCoin)
                    {
                        attachmentToPrompt = attachment.uniqueTag;
                        mostExpensiveCoin = attachment.coinPrice;
                        mostExpensiveGold = attachment.goldPrice;
                    }
                    else if (attachment.goldPrice != -1 &&
                        attachment.goldPrice > mostExpensiveGold)
                    {
                        attachmentToPrompt = attachment.uniqueTag;
                        mostExpensiveCoin = attachment.coinPrice;
                        mostExpensiveGold = attachment.goldPrice;
                    }
                }
            }
        }
        if (attachmentToPrompt != string.Empty)
        {
            // Both discounts must be nonzero; a zero in either skips discounting. Attachments take
            // gold before coins in this call.
            if (coinsDiscount != 0.0f && goldDiscount != 0.0f)
                mediator.ApplyAttachmentDiscount(attachmentToPrompt, goldDiscount, coinsDiscount);

            mediator.PromptAttachment(player.GetEquippedWeaponTag(), player.GetEquippedWeaponConfigLevel() - 1, attachmentToPrompt, false);
        }
        // True is returned whenever the scene object exists, whether or not anything was prompted.
        return true;
    }
}
