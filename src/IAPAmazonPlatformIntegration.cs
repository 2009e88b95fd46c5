using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives one purchase at a time, one step per Update call: an item data request, then a purchase
/// request, then completion through PurchaseRequestComplete. The price list for all items is
/// requested once, on the first Update.
/// </summary>
public class IAPAmazonPlatformIntegration : IDisposable, IAPPurchaserPlatformIntegration
{
    //if true, billing is supported
    //if false, billing is NOT supported
    //if null, don't know
    private bool? IsBillingAvailable = null;

    //user ID for constructing receipt verify data
    private string UserID;

    //has requested all the items in our resources
    private bool HasRequestedInitialProductList = false;

    //has recieved initial list of items
    private bool HasRecievedInitialProductList = false;

    //used when querying for information about item
    private bool HasMadeItemDataRequest = false;

    //used when querying for information about item
    private bool CanMakePurchaseRequest = false;

    //has requested to purchase an item
    private bool HasMadePurchaseRequest = false;

    #region Requesting State

    //the item ID that we are requesting to purchase
    private string CurrentItemID = null;

    //the item that we are requesting to purchase
    private IAPItem CurrentItem = null;

    //completion event to invoke

    public event Action<string, bool, string > PurchaseRequestComplete;
    #endregion

    private int IAPItemInitCount = 0;

    #region Subscription Methods

    /// <summary>
    /// The handlers attach to static AmazonIAPManager events, which keep this instance reachable
    /// and its handlers firing until Dispose removes them.
    /// </summary>
    public IAPAmazonPlatformIntegration()
    {
        SubscribeToEvents();
    }

    private void SubscribeToEvents()
    {
        AmazonIAPManager.itemDataRequestFailedEvent += OnItemDataRequestFailed;
        AmazonIAPManager.itemDataRequestFinishedEvent += OnItemDataRequestFinished;
        AmazonIAPManager.purchaseFailedEvent += OnPurchaseFailed;
        AmazonIAPManager.purchaseSuccessfulEvent += OnPurchaseSuccessful;
        AmazonIAPManager.purchaseUpdatesRequestFailedEvent += OnPurchaseUpdatesRequestFailed;
        AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += OnPurchaseUpdatesRequestSuccessful;
        AmazonIAPManager.onSdkAvailableEvent += OnSdkAvailable;
        AmazonIAPManager.onGetUserIdResponseEvent += OnGetUserIdResponse;
    }

    private void UnsubscribeFromEvents()
    {
        AmazonIAPManager.itemDataRequestFailedEvent -= OnItemDataRequestFailed;
        AmazonIAPManager.itemDataRequestFinishedEvent -= OnItemDataRequestFinished;
        AmazonIAPManager.purchaseFailedEvent -= OnPurchaseFailed;
        AmazonIAPManager.purchaseSuccessfulEvent -= OnPurchaseSuccessful;
        AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= OnPurchaseUpdatesRequestFailed;
        AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= OnPurchaseUpdatesRequestSuccessful;
        AmazonIAPManager.onSdkAvailableEvent -= OnSdkAvailable;
        AmazonIAPManager.onGetUserIdResponseEvent -= OnGetUserIdResponse;
    }

    #endregion

    //finds all the IAP items that we need to populate with live data
    private static IAPItem[] FindIapsInUse()
    {
        var iaps = Resources.FindObjectsOfTypeAll(typeof(IAPItem)).OfType<IAPItem>();

        var usedIaps = new List<IAPItem>();

        foreach (var i in iaps)
        {
            // Items without a product ID cannot be asked for in a data request, so they are left
            // out.
            if (i.ProductID != null && i.ProductID != String.Empty)
            {
                usedIaps.Add(i);
            }
        }

        return usedIaps.ToArray();
    }

    #region IAPPurchaserPlatformIntegration implementation

    public bool StartPurchaseRequest(IAPItem item)
    {
        // CompletePurchase resets the ID to an empty string, not null, so both values mean no
        // purchase is in progress.
        if (CurrentItemID != null && CurrentItemID != String.Empty)
        {
            Debug.LogError("Cannot purchase item, a previous purchase request is still in-progress.");
            return false;
        }

        CurrentItemID = item.ProductID;
        CurrentItem = item;

        return true;
    }

    public bool RequestProductListAndUpdateIaps()
    {
        //get list of items to request
        IAPItem[] iaps = FindIapsInUse();
        string[] requestedProducts = iaps.Where(x => !string.IsNullOrEmpty(x.ProductID)).Select(x => x.ProductID).ToArray();

        //request info about them
        AmazonIAP.initiateItemDataRequest(requestedProducts);
        // Set straight after the request so later Update calls do not send it again. It is never
        // reset, so the list is requested only once per instance.
        HasRequestedInitialProductList = true;

        return true;
    }

    public void Update()
    {
        if (!HasRequestedInitialProductList && !HasRecievedInitialProductList)
        {
            RequestProductListAndUpdateIaps();
        }

        //if we don't have an item yet, then do nothing
        if (CurrentItemID == null || CurrentItemID == String.Empty)
        {
            return;
        }

        //if we haven't requested any data about the item, then request it
        if (!HasMadeItemDataRequest)
        {
            // The flag is set before the request so the following frames skip this step while the
            // response is pending.
            HasMadeItemDataRequest = true;
            AmazonIAP.initiateItemDataRequest(new string[] { CurrentItemID });
            return;
        }

        //then, if our request finished, request to purchase the item
        if (HasMadeItemDataRequest && CanMakePurchaseRequest && !HasMadePurchaseRequest)
        {
            // Set before the call so the purchase request is sent only once per purchase.
            HasMadePurchaseRequest = true;
			AmazonIAP.initiatePurchaseRequest(CurrentItemID);

            Debug.Log( "Making purchase request" );

            return;
        }
    }

    #endregion

    //completes the purchasing step
    private void CompletePurchase(bool success, string extraInfo)
    {
        if (PurchaseRequestComplete != null)
        {
            // Invoked before the reset so listeners still get the item ID.
            PurchaseRequestComplete(CurrentItemID, success, extraInfo);
        }

        CurrentItemID = String.Empty;
        CurrentItem = null;

        HasMadeItemDataRequest = false;
        CanMakePurchaseRequest = false;
        HasMadePurchaseRequest = false;
    }

    #region Event Handlers

    public void Dispose()
    {
        UnsubscribeFromEvents();
    }

    /// <summary>
    /// Any failed data request ends the current purchase, the startup list request included. When
    /// no purchase is running, listeners get a null or empty item ID.
    /// </summary>
    private void OnItemDataRequestFailed()
    {
        CompletePurchase(false, "failed to get item data.");
    }

    private void OnItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> sellableItems)
    {
        //if we don't have our list of products, then use the global request and fill all items with the price info
        if (!HasRecievedInitialProductList)
        {
            IAPItem[] iaps = FindIapsInUse();

            foreach (var product in sellableItems)
            {
                IAPItem item = iaps.FirstOrDefault(x => x.ProductID == product.sku);

                if (item == null)
                {
                    continue;
                }

                item.FriendlyAmount = product.price;

                IAPItemInitCount++;
            }

            HasRecievedInitialProductList = true;

            return;
        }

        //if the data request on the specific item failed
        if (unavailableSkus.Contains(CurrentItemID))
        {
            CompletePurchase(false, "item was in the list of unavailable skus.");
            return;
        }

        Debug.Log("Got item data request - continuing to purchase.");

        // Update sends the purchase request on its next call.
        CanMakePurchaseRequest = true;
    }

    //called when the purchase failed
    private void OnPurchaseFailed(string reason)
    {
        CompletePurchase(false, "purchase failed with reason: " + reason);
    }

    //called when the purchase succeeded
    private void OnPurchaseSuccessful(AmazonReceipt receipt)
    {
        //get the price of the item
        decimal fromMarketPrice;

        // When no price is configured for the user's country or for USA, zero is reported to
        // receipt verification.
        if (!CurrentItem.TryGetPrice(out fromMarketPrice))
        {
            fromMarketPrice = new decimal(0.0f);
        }

        //perform receipt verification
        ReceiptVerifier.Instance.VerifyReceipt("Amazon", CurrentItemID, CurrentItem.Units, CurrentItem.Currency,
            fromMarketPrice, receipt.token, UserID, String.Empty);

        CompletePurchase(true, "purchase succeeded.");
    }

    private void OnPurchaseUpdatesRequestFailed()
    {
    }

    private void OnPurchaseUpdatesRequestSuccessful(List<string> revokedSkus, List<AmazonReceipt> receipts)
    {
    }

    private void OnSdkAvailable(bool isAvailable)
    {
        IsBillingAvailable = isAvailable;
    }

    private void OnGetUserIdResponse(string userID)
    {
        Debug.Log("Got userID: " + userID);
        UserID = userID;
    }

    #endregion
}
