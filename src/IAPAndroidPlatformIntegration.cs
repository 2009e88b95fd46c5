using System;
using System.Collections;

using UnityEngine;


/// <summary>
/// Tracks a single purchase through CurrentItemID. Here only null means idle, and CompletePurchase
/// resets it to null.
/// </summary>
public class IAPAndroidPlatformIntegration : IDisposable, IAPPurchaserPlatformIntegration
{
    //if true, billing is supported
    //if false, billing is NOT supported
    //if null, don't know
    private bool? IsBillingSupported = null;

    //the item ID that we are requesting to purchase
    private string CurrentItemID = null;

    //has requested to purchase an item
    private bool HasRequestedPurchase = false;

    //completion event to invoke
    public event Action<string, bool, string> PurchaseRequestComplete;

    //Constructor, initializes IAB
    public IAPAndroidPlatformIntegration()
    {
        // Plugin logging is enabled only in debug builds.
        if (Debug.isDebugBuild)
        {
            GoogleIAB.enableLogging (true);
        }

        SubscribeToEvents();
        GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
    }

    #region IAPPurchaserPlatformIntegration implementation

    public bool StartPurchaseRequest(IAPItem item)
    {
        if (CurrentItemID != null)
        {
            return false;
        }

        CurrentItemID = item.ProductID;

        return true;
    }

    public bool RequestProductListAndUpdateIaps()
    {
        return true;
    }

    public void Update()
    {
        if (CurrentItemID == null)
        {
            return;
        }

        // This waits only until a billing answer has arrived, true or false.
        if (!IsBillingSupported.HasValue)
        {
            return;
        }

        if (!HasRequestedPurchase)
        {
            // Set before the call so later frames do not send the purchase again. It is cleared in
            // CompletePurchase.
            HasRequestedPurchase = true;
            GoogleIAB.purchaseProduct(CurrentItemID);
            return;
        }
    }

    #endregion

    #region Event Handlers

    public void Dispose()
    {
        UnsubscribeFromEvents();
        GoogleIAB.unbindService();
    }

    //completes the purchasing step
    private void CompletePurchase(bool success, string extraInfo)
    {
        if (PurchaseRequestComplete != null)
        {
            // Invoked before the reset so listeners still get the item ID.
            PurchaseRequestComplete(CurrentItemID, success, extraInfo);
        }

        CurrentItemID = null;
        HasRequestedPurchase = false;
    }

    #endregion

    #region Subscribing/Unsubscribing from Events

    //subscribes to all events
    private void SubscribeToEvents()
    {
    }

    //unsubscribes from all events
    private void UnsubscribeFromEvents()
    {
    }

    #endregion

    #region Signature verification callbacks
    
    //called when IAB successfully initializes and talks to market
    private void OnBillingSupported(bool isSupported)
    {
        IsBillingSupported = isSupported;
    }

    //called when test certificate fails to attach 
    private void OnConfirmationFailed(string itemID, string developerPayload)
    {
        // Callbacks for another item ID are ignored, so they cannot end the current purchase.
        if (CurrentItemID == null || !String.Equals(itemID, CurrentItemID))
        {
            return;
        }

        CompletePurchase(false, "failed to confirm purchase");
    }

    //called whenever signature verification fails
    private void OnSignatureVerificationFailed(Hashtable json)
    {
        if (!json.ContainsKey("itemId"))
        {
            return;
        }

        // A null value becomes an empty string, which never equals a set CurrentItemID.
        object productID = json["itemId"] ?? String.Empty;

        if (!(productID is string))
        {
            return;
        }

        if (CurrentItemID == null || !String.Equals(productID as string, CurrentItemID))
        {
            return;
        }

        CompletePurchase(false, "signature verification failed");
    }

    private void OnSignatureVerificationSucceeded(Hashtable json)
    {
    }
    
    #endregion

    #region Purchase completion event

    //called when the user exits the purchase without buying anything
    private void OnPurchaseCancelled(string itemID, string developerPayload)
    {
        if (CurrentItemID == null || !String.Equals(itemID, CurrentItemID))
        {
            return;
        }

        CompletePurchase(false, "purchase cancelled");
    }

    //called when the purchase fails
    private void OnPurchaseFailed(string itemID, string developerPayload)
    {
        if (CurrentItemID == null || !String.Equals(itemID, CurrentItemID))
        {
            return;
        }

        CompletePurchase(false, "purchase failed");
    }

    //called when a purchase succeeds
    private void OnPurchaseSucceeded(string itemID, string developerPayload)
    {
        if (CurrentItemID == null || !String.Equals(itemID, CurrentItemID))
        {
            return;
        }

        CompletePurchase(true, "purchase succeeded");
    }

    #endregion
}
