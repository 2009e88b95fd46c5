/*
 * Adapts the IAPSamsung plugin to the IAPPurchaserPlatformIntegration interface by turning its
 * static callback events into one PurchaseRequestComplete event. The constructor subscribes to the
 * IAPSamsungManager events, and Dispose unsubscribes from the same set. StartPurchaseRequest
 * records the item ID. Update then asks for the product list while it has not arrived, and sends
 * the purchase once CanMakePurchaseRequest is set. The store's success or failure callback goes
 * through CompletePurchase, which reports the result and resets the flags. The item info handler
 * copies store prices into matching loaded IAPItem assets.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class IAPSamsungPlatformIntegration : System.IDisposable, IAPPurchaserPlatformIntegration
{
    public event System.Action<string, bool, string> PurchaseRequestComplete;

    private bool HasRequestedInitialProductList;
    private bool HasRecievedInitialProductList;

    /// <summary>
    /// CanMakePurchaseRequest is set by the item info handler. HasMadePurchaseRequest makes Update
    /// send the purchase only once per request.
    /// </summary>
    private bool CanMakePurchaseRequest = false;
    private bool HasMadePurchaseRequest = false;
    /// <summary>
    /// Null and the empty string both mean no request is in progress; CompletePurchase resets it to
    /// empty.
    /// </summary>
    private string CurrentItemID;

    public IAPSamsungPlatformIntegration()
    {
        SubscribeToEvents();
    }

    void SubscribeToEvents()
    {
        IAPSamsungManager.retrieveItemInfoFailureEvent += this.OnRetrieveItemInfoFailure;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent += this.OnRetrievePurchasedItemInfoSuccess;

        IAPSamsungManager.purchasedItemFailureEvent += this.OnPurchaseItemFailure;
        IAPSamsungManager.purchasedItemSuccessEvent += this.OnPurchaseItemSuccess;

        IAPSamsungManager.retrievePurchasedItemInfoFailureEvent += this.OnRetrievePurchasedItemInfoFailure;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent += this.OnRetrievePurchasedItemInfoSuccess;
    }

    void UnsubscribeFromEvents()
    {
        IAPSamsungManager.retrieveItemInfoFailureEvent -= this.OnRetrieveItemInfoFailure;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent -= this.OnRetrievePurchasedItemInfoSuccess;

        IAPSamsungManager.purchasedItemFailureEvent -= this.OnPurchaseItemFailure;
        IAPSamsungManager.purchasedItemSuccessEvent -= this.OnPurchaseItemSuccess;

        IAPSamsungManager.retrievePurchasedItemInfoFailureEvent -= this.OnRetrievePurchasedItemInfoFailure;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent -= this.OnRetrievePurchasedItemInfoSuccess;
    }

    public void Dispose()
    {
        UnsubscribeFromEvents();
    }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns loaded assets that are not in a scene, so
    /// IAPItem assets held in memory are matched, not only scene objects.
    /// </summary>
    static IAPItem[] FindIapsInUse()
    {
        return Resources.FindObjectsOfTypeAll(typeof(IAPItem))
            .OfType<IAPItem>()
            .ToArray();
    }


    #region "IAP requests"
    //Mode 		 : GAMEAPPS_MODE or TEST_MODE
    //itemType : CONSUMABLE or NONCONSUMABLE
    public bool RequestProductListAndUpdateIaps()
    {
        Debug.Log("Trying to request product list.");
        // Uses the mode and itemType fields declared below.
        IAPSamsung.requestProductData(mode, itemType, "default_item", 1, 20);
        // Only the request flag is set here; HasRecievedInitialProductList waits for the item info
        // callback.
        HasRequestedInitialProductList = true;

        return true;
    }

    int mode = 1;
    string itemType = "00";

    public bool StartPurchaseRequest(IAPItem item)
    {
        // Rejects a new request while CurrentItemID holds a non-empty ID from an earlier one.
        if (CurrentItemID != null && CurrentItemID != string.Empty)
        {
            Debug.LogError("Cannot purchase item, a previous purchase request is still in-progress.");
            return false;
        }

        CurrentItemID = item.ProductID;

        // Without the product list, the ID is cleared again and false is returned, so the caller
        // has to request again later.
        if (!HasRecievedInitialProductList)
        {
            //We have to wait for the product list before making the purchase:
            CurrentItemID = string.Empty;
            CanMakePurchaseRequest = false;
            HasMadePurchaseRequest = false;
            return false;
        }

        // True only records the item; the purchase call itself is made from Update.
        return true;
    }

    public void Update()
    {
        //See if we have a purchase request to start:
        if (CurrentItemID != null && CurrentItemID != string.Empty)
        {
            // Asks for the product list again on each call while it has not arrived.
            if (!HasRecievedInitialProductList)
            {
                RequestProductListAndUpdateIaps();
            }

            if (CanMakePurchaseRequest && !HasMadePurchaseRequest)
            {
                // Set before the purchase call so that following frames do not repeat it while the
                // store is working.
                HasMadePurchaseRequest = true;
                IAPSamsung.purchaseProduct(mode, string.Empty, CurrentItemID);
                Debug.Log("Making purchase request");
            }
        }
    }

    #endregion
    private void CompletePurchase(bool success, string extraInfo)
    {
        if (PurchaseRequestComplete != null)
        {
            // Listeners get the item ID stored at request time.
            PurchaseRequestComplete(CurrentItemID, success, extraInfo);
        }

        // Resetting the ID to empty and clearing both flags lets the next StartPurchaseRequest
        // proceed.
        CurrentItemID = string.Empty;
        CanMakePurchaseRequest = false;
        HasMadePurchaseRequest = false;
    }

    #region "Callback Events"
    private void OnRetrieveItemInfoSuccess(List<IAPSamsungItem> items)
    {
        Debug.Log("Got retrieve item info success.");
        // Prices are copied only from the first successful response; later responses only
        // re-enable purchasing.
        if (!HasRecievedInitialProductList)
        {
            var availableIAPs = FindIapsInUse();
            foreach (var product in items)
            {
                var match = availableIAPs
                    .FirstOrDefault(x => x.ProductID == product.ProductID);

                if (match != null)
                {
                    match.FriendlyAmount = product.Price;
                }
            }
            HasRecievedInitialProductList = true;
        }

        Debug.Log("Got item data request - allow purchase.");
        CanMakePurchaseRequest = true;
    }

    private void OnRetrieveItemInfoFailure(string error)
    {
        Debug.Log("XXXX - Failed to get item data");
    }

    private void OnRetrievePurchasedItemInfoSuccess(List<IAPSamsungItem> items)
    {
    }

    private void OnRetrievePurchasedItemInfoFailure(string error)
    {
    }

    private void OnPurchaseItemSuccess(string itemID)
    {
        // The store's itemID argument is not used; CompletePurchase reports CurrentItemID.
        CompletePurchase(true, "purchase succeeded.");
    }

    private void OnPurchaseItemFailure(string error)
    {
        CompletePurchase(false, "purchase failed with reason: " + error);
    }
    #endregion
}
