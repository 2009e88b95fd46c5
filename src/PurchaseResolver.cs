/*
 * Credits a purchased IAPItem to the persistent player inventory as coins or gold, and reports the
 * UK price to analytics when one is known.
 */
using UnityEngine;

public class PurchaseResolver
{
    public void CompletePurchase(IAPItem itemPurchased)
    {
        CustomisationPlayer playerInventory = CustomisationPlayer.GetPersistentInstance();

        decimal gbpPrice;
        if (!itemPurchased.TryGetPrice(out gbpPrice))
        {
            // -1 marks an unknown price and is passed on to the inventory as -1f.
            gbpPrice = -1;
        }
        switch (itemPurchased.Currency)
        {
            case IAPCurrencyType.Cash:
            // Any currency other than Gold, including enum values added later, is credited as
            // coins.
            default:
                playerInventory.AddCoinBought(itemPurchased.Units, (float)gbpPrice, itemPurchased.SwrveID);
                break;
            case IAPCurrencyType.Gold:
                playerInventory.AddGoldBought(itemPurchased.Units, (float)gbpPrice, itemPurchased.SwrveID);
                break;
        }


        decimal ukPrice = 0;
        // Analytics gets only the UK price through SubmitGoldBought, even for coin purchases, and
        // gets nothing when no UK price exists.
        if (itemPurchased.TryGetPriceForCountry(NTCountry.UK, out ukPrice))
        {
            AnalyticsSubmitter.Instance.SubmitGoldBought((float)ukPrice);
        }
    }
}
