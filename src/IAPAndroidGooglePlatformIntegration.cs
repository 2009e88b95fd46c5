using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Sends store calls strictly one at a time. Update moves the next queued command into
/// requestInProgress, and CompletePurchase clears it. Every successful purchase is consumed at
/// once, so all products are handled as consumables.
/// </summary>
public class IAPAndroidGooglePlatformIntegration : IDisposable, IAPPurchaserPlatformIntegration
{
    //if true, billing is supported by google play
    //if false, team is not on google play
    //this is null until we find out
    //this value is considered correct once the billing supported event arrives
    private bool? IsBillingSupported = null;

    //indicates that a previous query inventory request was successful
    //if true then we know it is safe to send a request again
    //if false, then it is not safe & we should not request to query
    private bool InventoryRequestSuccess = false;

    //an array of IDs that we are expecting to be sent to us in the query inventory request
    private string[] ExpectedProductIDs;

    //the request that we are currently processing
    private IABCommand requestInProgress = null;

    //list of owned purchases that haven't been consumed yet
    private List<GooglePurchase> ownedPurchases = new List<GooglePurchase>();

    //command queue holds sequential requests to google
    private List<IABCommand> commands = new List<IABCommand>();

    private enum IABRequest
    {
        IAB_Purchase = 0,
        IAB_Consume
    }

    private class IABCommand
    { 
        public IABRequest request;
        public string identifier;
        public string productID;

        public IAPItem originalIapItem;

        public IABCommand(IABRequest rq, string id, string pID, IAPItem iapItem )
        {
            request = rq;
            identifier = id;
            productID = pID;
            originalIapItem = iapItem;
        }
    }

    //completion event to invoke
    public event Action<string, bool, string> PurchaseRequestComplete;

    #region Event handlers

    private void OnBillingSupported()
    {
        IsBillingSupported = true;

        // ExpectedProductIDs is still null here if collecting it threw in the constructor.
        GoogleIAB.queryInventory(ExpectedProductIDs);
    }

    private void OnBillingNotSupported(string errorMessage)
    {
        IsBillingSupported = false;
        InventoryRequestSuccess = false;
    }

    private void OnQueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // Update runs no purchase or consume command until this flag is true.
        InventoryRequestSuccess = true;

        //set the friendly price for items
        IAPItem[] iaps = FindIapsInUse();

        foreach (var sku in skus)
        {
            IAPItem item = iaps.FirstOrDefault(x => x.ProductID == sku.productId);

            if (item == null)
            {
                continue;
            }

            item.FriendlyAmount = sku.price;
        }

        //handle any owned purchases (such purchases are consumable)
        //they are pending-unconsumed from a previous App session that was terminated prior
        //to the consume request and the consume success/fail notification
        foreach (var purchase in purchases)
        {
            // These queued consumes block StartPurchaseRequest until all of them have run. Each
            // one completes through the consume events and raises PurchaseRequestComplete with
            // success for its product. With no IAPItem attached, they get no receipt verification.
            commands.Add(new IABCommand(IABRequest.IAB_Consume, purchase.productId, purchase.productId, null));
        }
    }

    private void OnQueryInventoryFailedEvent(string error)
    {

    }

    #endregion

    #region Subscribing/Unsubscribing to Events

    //Constructor, initializes IAB
    public IAPAndroidGooglePlatformIntegration()
    {
        GoogleIAB.enableLogging( Debug.isDebugBuild );
        // Handlers are attached before init, so the billing callback that starts the inventory
        // query has a handler when it arrives.
        SubscribeToEvents();
        GoogleIAB.init(BuildPublisherSettings.GetGooglePlayDownloaderKey());

        try
        {
            // If this throws, the exception is swallowed and ExpectedProductIDs stays null.
            ExpectedProductIDs = FindExpectedProductIDs();
        }
        catch (Exception)
        {
            //exceptions usually happen when using with resource tutorial
            //it usually happens during mono's incremental garbage collection
            //since bootstrapper reloads the resources

            //this is ok - an item will be bootstrapped so we don't always
            //have a valid reference to an IAP data item
        }
    }

    //subscribes to all events
    private void SubscribeToEvents()
    {
        GoogleIABManager.billingSupportedEvent += OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
        GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;

        //fired by awaiting verification plugin
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;

        GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += OnPurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailedEvent;
    }

    //unsubscribes from all events
    private void UnsubscribeFromEvents()
    {
        GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupported;
        GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;

        //fired by awaiting verification plugin
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;

        GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailedEvent;
    }

    #endregion

    //finds all the IAP items that we need to populate with live data
    private static IAPItem[] FindIapsInUse()
    {
        // Items whose product ID is null or empty are included.
        return Resources.FindObjectsOfTypeAll(typeof(IAPItem)).OfType<IAPItem>().ToArray();;
    }

    //finds expected IDs
    private static string[] FindExpectedProductIDs()
    {
        return FindIapsInUse().Select(x => x.ProductID).ToArray();
    }

    #region IAPPurchaserPlatformIntegration implementation

    public bool StartPurchaseRequest(IAPItem item)
    {
        //we are still waiting on a command request, so do nothing
        if (requestInProgress != null || commands.Count > 0)
        {
            return false;
        }

        // Null means the billing answer has not arrived yet; false means billing is unavailable.
        // Both refuse.
        if (!IsBillingSupported.HasValue || !IsBillingSupported.Value)
        {
            return false;
        }

        if (!InventoryRequestSuccess)
        {
            return false;
        }

        commands.Add(new IABCommand(IABRequest.IAB_Purchase, item.ProductID, item.ProductID, item));

        return true;
    }

    public bool RequestProductListAndUpdateIaps()
    {
        return true;
    }

    public void Update()
    {
        // Null until one of the billing events arrives.
        if (!IsBillingSupported.HasValue)
        {
            return;
        }

        //if we don't support billing, then we cannot talk directly to googleIAB object
        if (!IsBillingSupported.Value)
        {
            return;
        }

        // do not try to purchase items if query inventory failed
        if (!InventoryRequestSuccess)
        {
            return;
        }

        //if we have a command waiting process it
        if (requestInProgress == null && commands.Count > 0)
        {
            // Only one command runs at a time. requestInProgress stays set until a purchase
            // failure, a consume result, or a matching confirmation or signature failure calls
            // CompletePurchase.
            requestInProgress = commands[0];
            commands.RemoveAt(0);
            ProcessCommand(requestInProgress);
        }
    }

    #endregion

    //processes commands in serial order
    private void ProcessCommand(IABCommand command)
    {
        switch (command.request)
        {
            case IABRequest.IAB_Purchase:
                GoogleIAB.purchaseProduct(command.productID);
                break;

            case IABRequest.IAB_Consume:
                GoogleIAB.consumeProduct(command.productID);
                break;
        }
    }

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
            // requestInProgress must be set here, because its product ID is read.
            PurchaseRequestComplete(requestInProgress.productID, success, extraInfo);
        }

        requestInProgress = null;
    }

    //a purchase is complete but it requires external verification
    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
    }

    //purchase successful/failure
    private void OnPurchaseSucceededEvent(GooglePurchase purchase)
    {
        // purchase succeeded, consume it
        IAPItem item = requestInProgress == null ? null : requestInProgress.originalIapItem;

        GoogleIAB.consumeProduct(purchase.productId);

        // and do receipt verification
        if (item != null)
        {
            //get the price of the item
            decimal fromMarketPrice;

            if (!item.TryGetPrice(out fromMarketPrice))
            {
                // If no price is configured for the user's country or USA, zero is reported to
                // analytics and verification.
                fromMarketPrice = new decimal(0.0f);
            }
            
            int units = item.Units;
            IAPCurrencyType currency = item.Currency;
            string signature = purchase.signature;
            
            // generate PurchaseConfirmed analytics event
            PurchaseConfirmedAnalyticsEvent evt = new PurchaseConfirmedAnalyticsEvent
                (AnalyticsAttributes.SessionID.CurrentID,
                 AnalyticsAttributes.RealWorldCurrencyUsed.LocalCurrency,
                 new AnalyticsAttributes.RealWorldCurrencySpent((double)fromMarketPrice),
                 AnalyticsAttributes.PlayerLevel.CurrentLevel,
                 AnalyticsAttributes.CampaignProgress.CurrentProgress,
                 AnalyticsAttributes.TimeOfDay.CurrentLocalTime,
                 AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
                 AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
                 AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
                 new AnalyticsAttributes.VerificationStatus(ReceiptVerifyReturnCode.None),
                 new AnalyticsAttributes.CurrencyTypeReceived(currency),
                 new AnalyticsAttributes.CurrencyReceived(units),
                 new AnalyticsAttributes.PaymentProvider("Google"),
                 new AnalyticsAttributes.StoreProductId(purchase.productId),
                 new AnalyticsAttributes.StoreReceipt(purchase.originalJson),
                 new AnalyticsAttributes.StoreSignature(signature));
            // Analytics is sent before verification runs, so its status is None.
            AnalyticsSubmitter.Instance.Submit(evt);
            
            // This store sends the original JSON and its signature, and no user ID.
            ReceiptVerifier.Instance.VerifyReceipt("Google", purchase.productId, units, currency,
                fromMarketPrice, purchase.originalJson, String.Empty, signature);
        }
    }

    private void OnPurchaseFailedEvent(string error)
    {
        CompletePurchase(false, "purchase failed");
    }

    private void OnConsumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        CompletePurchase(true, "purchase consume succeeded");
    }

    private void OnConsumePurchaseFailedEvent(string error)
    {
        CompletePurchase(false, "purchase consume failed");
    }

    #endregion

    #region Signature verification callbacks

    //called when test certificate fails to attach 
    private void OnConfirmationFailed(string itemID, string developerPayload)
    {
        // Callbacks for any product other than the one in progress are ignored.
        if (requestInProgress == null || !String.Equals(itemID, requestInProgress.productID))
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

        // A null value becomes an empty string, which never matches a product in progress.
        object productID = json["itemId"] ?? String.Empty;

        if (!(productID is string))
        {
            return;
        }

        if (requestInProgress == null || !String.Equals(productID as string, requestInProgress.productID))
        {
            return;
        }

        CompletePurchase(false, "signature verification failed");
    }

    private void OnSignatureVerificationSucceeded(Hashtable json)
    {
    }

    #endregion
}
