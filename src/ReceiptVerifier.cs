/*
 * Verifies store receipts with a remote server and turns each result into analytics events and
 * player receipt counters. VerifyReceipt starts a coroutine that posts the receipt as JSON and, on
 * a network error, retries once. The coroutine parses the response body as a
 * ReceiptVerifyReturnCode and raises ReceiptVerificationComplete with the outcome and the purchase
 * details passed in. Start subscribes HandleReceiptVerificationComplete to that event, so each
 * result is sent to analytics and counted as valid, invalid or failed on the persistent
 * CustomisationPlayer. Other subscribers get the same arguments.
 */
using UnityEngine;
using System.Collections;

public class ReceiptVerifier : SingletonBehaviour<ReceiptVerifier>
{
    /// <summary>
    /// gotResponseFromServer is false only when both attempts failed at the network level, and
    /// returnCode is then None.
    /// </summary>
    public delegate void ReceiptVerificationCompleteDelegate(
        bool gotResponseFromServer,
        ReceiptVerifyReturnCode returnCode,
        string paymentProvider,
        string productId,
        int gameCurrencyEarned,
        IAPCurrencyType gameCurrencyType,
        decimal localCurrencySpent);
    public event ReceiptVerificationCompleteDelegate ReceiptVerificationComplete;

    /// <summary>
    /// Read on each request, so a change in BuildPublisherSettings applies to the next
    /// verification.
    /// </summary>
    public static string ReceiptServerURL { get { return BuildPublisherSettings.GetReceiptServerUrl(); } }

    /// <summary>
    /// The coroutine rebuilds the headers if they are empty, so a request sent before Start still
    /// carries the JSON content type.
    /// </summary>
    private Hashtable SendHeaders = new Hashtable();

    public void VerifyReceipt(
        string paymentProvider,
        string productId,
        int gameCurrencyEarned,
        IAPCurrencyType gameCurrencyType,
        decimal localCurrencySpent,
        string receipt,
        string userId = "",
        string receiptSignature = "")
    {
        StartCoroutine(VerifyReceiptCoroutine(
            paymentProvider,
            productId,
            gameCurrencyEarned,
            gameCurrencyType,
            localCurrencySpent,
            receipt,
            userId,
            receiptSignature));
    }

    protected IEnumerator VerifyReceiptCoroutine(
        string paymentProvider,
        string productId,
        int gameCurrencyEarned,
        IAPCurrencyType gameCurrencyType,
        decimal localCurrencySpent,
        string receipt,
        string userId = "",
        string receiptSignature = "")
    {
        string postData = string.Empty;
        // The receipt is inserted unquoted, so it must already be a JSON value. The signature is
        // wrapped in quotes without escaping. Example: receipt {"a":1} and signature xyz give
        // {"Receipt":{"a":1},"ReceiptSignature":"xyz"}.
        postData = "{\"Receipt\":" + receipt + ",\"ReceiptSignature\":\"" + receiptSignature + "\"}";
        
        string resultTextToParse = "None";

        if (SendHeaders == null || SendHeaders.Count == 0)
        {
            SendHeaders = new Hashtable();
            SendHeaders.Add("Content-Type", "application/json; charset=utf-8");
        }
        
        using (WWW www = new WWW(ReceiptServerURL, System.Text.Encoding.UTF8.GetBytes(postData), SendHeaders))
        {
            // Yielding the WWW object suspends the coroutine until the request finishes.
            yield return www;
            resultTextToParse = www.text;

            if (www.error != null)
            {
                // The single retry is made only while the event has a listener. Without one, the
                // text of the failed first request is parsed below.
                if (ReceiptVerificationComplete != null)
                {
                    using (WWW wwwRetry = new WWW(ReceiptServerURL, System.Text.Encoding.UTF8.GetBytes(postData), SendHeaders))
                    {
                        yield return wwwRetry;
                        resultTextToParse = wwwRetry.text;

                        // If the retry also fails, listeners get gotResponseFromServer false and
                        // None, and the coroutine stops. If the retry succeeds, its text is parsed
                        // below.
                        if (wwwRetry.error != null)
                        {
                            if (ReceiptVerificationComplete != null)
                            {
                                ReceiptVerificationComplete.Invoke(false, ReceiptVerifyReturnCode.None, paymentProvider, productId, gameCurrencyEarned, gameCurrencyType, localCurrencySpent);
                                yield break;
                            }
                        }
                    }
                }
            }

            ReceiptVerifyReturnCode result = ReceiptVerifyReturnCode.None;

            try
            {
                // Enum.Parse reads the body as a case-sensitive member name or a number; for
                // example, a body of ReceiptVerified gives that code. Text matching neither throws
                // and lands in the catch.
                result = (ReceiptVerifyReturnCode)System.Enum.Parse(typeof(ReceiptVerifyReturnCode), resultTextToParse);

                if (ReceiptVerificationComplete != null)
                {
                    ReceiptVerificationComplete.Invoke(true, result, paymentProvider, productId, gameCurrencyEarned, gameCurrencyType, localCurrencySpent);
                }
            }
            catch
            {
                //Receipt verification server did not respond with a valid value, but we managed to actually contact the server:
                if (ReceiptVerificationComplete != null)
                {
                    // Reported as a server response with UnrecognisedResponse, which the handler
                    // counts as a failed receipt.
                    ReceiptVerificationComplete.Invoke(true, ReceiptVerifyReturnCode.UnrecognisedResponse, paymentProvider, productId, gameCurrencyEarned, gameCurrencyType, localCurrencySpent);
                }
            }
        }
    }

    void Start()
    {
        // The component's own handler is attached only here, so results raised before Start are
        // not counted by it.
        ReceiptVerificationComplete += this.HandleReceiptVerificationComplete;

        // Start replaces any headers built earlier with the same single JSON content-type header.
        SendHeaders = new Hashtable();
        SendHeaders.Add("Content-Type", "application/json; charset=utf-8");
    }

    void HandleReceiptVerificationComplete(
        bool gotResponseFromServer,
        ReceiptVerifyReturnCode returnCode,
        string paymentProvider,
        string productId,
        int gameCurrencyEarned,
        IAPCurrencyType gameCurrencyType,
        decimal localCurrencySpent)
    {
        // A verified receipt sends the valid-response event twice; the two differ only in the last
        // argument, false and then true.
        if (returnCode == ReceiptVerifyReturnCode.ReceiptVerified)
        {
            AnalyticsSubmitter.Instance.Submit(new ReceiptServerValidResponseAnalyticsEvent(
                AnalyticsAttributes.SessionID.CurrentID,
                new AnalyticsAttributes.StoreProductId(productId),
                AnalyticsAttributes.RealWorldCurrencyUsed.LocalCurrency,
                new AnalyticsAttributes.RealWorldCurrencySpent((double)localCurrencySpent),
                AnalyticsAttributes.TimeOfDay.CurrentLocalTime,
                new AnalyticsAttributes.CurrencyTypeReceived(gameCurrencyType),
                new AnalyticsAttributes.CurrencyReceived(gameCurrencyEarned),
                AnalyticsAttributes.PlayerLevel.CurrentLevel,
                AnalyticsAttributes.CampaignProgress.CurrentProgress,
                AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
                AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
                AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
                false));

            AnalyticsSubmitter.Instance.Submit(new ReceiptServerValidResponseAnalyticsEvent(
                AnalyticsAttributes.SessionID.CurrentID,
                new AnalyticsAttributes.StoreProductId(productId),
                AnalyticsAttributes.RealWorldCurrencyUsed.LocalCurrency,
                new AnalyticsAttributes.RealWorldCurrencySpent((double)localCurrencySpent),
                AnalyticsAttributes.TimeOfDay.CurrentLocalTime,
                new AnalyticsAttributes.CurrencyTypeReceived(gameCurrencyType),
                new AnalyticsAttributes.CurrencyReceived(gameCurrencyEarned),
                AnalyticsAttributes.PlayerLevel.CurrentLevel,
                AnalyticsAttributes.CampaignProgress.CurrentProgress,
                AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
                AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
                AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
                true));
        }

        // This response event is sent for every outcome, including a network failure with code
        // None.
        var verificationStatus = new AnalyticsAttributes.VerificationStatus(returnCode);
        AnalyticsSubmitter.Instance.Submit(new ReceiptServerResponseAnalyticsEvent(
                AnalyticsAttributes.SessionID.CurrentID,
                new AnalyticsAttributes.StoreProductId(productId),
                AnalyticsAttributes.RealWorldCurrencyUsed.LocalCurrency,
                new AnalyticsAttributes.RealWorldCurrencySpent((double)localCurrencySpent),
                AnalyticsAttributes.TimeOfDay.CurrentLocalTime,
                verificationStatus,
                new AnalyticsAttributes.CurrencyTypeReceived(gameCurrencyType),
                new AnalyticsAttributes.CurrencyReceived(gameCurrencyEarned),
                AnalyticsAttributes.PlayerLevel.CurrentLevel,
                AnalyticsAttributes.CampaignProgress.CurrentProgress,
                AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
                AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
                AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));

        var customisationPlayer = CustomisationPlayer.GetPersistentInstance();
        // The counters and the user update event are skipped when no persistent player exists.
        if (customisationPlayer != null)
        {
            if (returnCode == ReceiptVerifyReturnCode.ReceiptVerified)
            {
                customisationPlayer.IncreaseValidReceipts();
            }


            // InvalidReceipt counts as invalid. No response, FailedToContactPlatformReceiptServer,
            // InvalidRequest, UnrecognisedResponse and None count as failed. Any other code except
            // ReceiptVerified changes no counter.
            if (returnCode == ReceiptVerifyReturnCode.InvalidReceipt)
            {
                customisationPlayer.IncreaseInvalidReceipts();
            }
            else if (!gotResponseFromServer
                || returnCode == ReceiptVerifyReturnCode.FailedToContactPlatformReceiptServer
                || returnCode == ReceiptVerifyReturnCode.InvalidRequest
                || returnCode == ReceiptVerifyReturnCode.UnrecognisedResponse
                || returnCode == ReceiptVerifyReturnCode.None)
            {
                customisationPlayer.IncreaseFailedReceipts();
            }

            // Sent after the counters change, so it carries the updated totals; it goes out for
            // every result while a player exists.
            AnalyticsSubmitter.Instance.Submit(new IAPUserUpdateAnalyticsEvent(
                    new AnalyticsAttributes.ReceiptVerifyInvalids(customisationPlayer.InvalidReceipts),
                    new AnalyticsAttributes.ReceiptVerifyValids(customisationPlayer.ValidReceipts),
                    new AnalyticsAttributes.ReceiptVerifyFails(customisationPlayer.FailedReceipts)));
        }
    }
}
