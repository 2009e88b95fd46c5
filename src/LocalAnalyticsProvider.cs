/*
 * Records analytics events in memory and writes them to a CSV file in the app's persistent data
 * folder when disposed. Only the SubmitEvent overload taking an IAnalyticsEvent records anything;
 * the string overloads, user updates, currency calls and session hooks do nothing. Each record
 * holds the UTC time, the event's tier, its name and its JSON with the braces removed.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class LocalAnalyticsProvider : IDisposable, IAnalyticsSolutionProvider
{
    /// <summary>
    /// Filled by SubmitEvent and read only by WriteCachedDataToDisk.
    /// </summary>
    private List<CachedEvent> CachedEvents = new List<CachedEvent>();

    public LocalAnalyticsProvider() {}

    public string Name
    {
        get { return "Local"; }
    }

    public bool ShouldSubmitWithReceiptValidation
    {
        get { return false; ; }
    }

    public void SubmitEvent( params string[] input )
    {
        //no-op
    }

    public void SubmitEvent( AnalyticsSubmitter.StatTier statTier, params string[] input )
    {
        //no-op
    }

    public void SubmitEvent( IAnalyticsEvent analyticsEvent )
    {
        string jsonString = analyticsEvent.ToJson();
        // Removing braces leaves the JSON body, e.g. {"level":3} becomes "level":3. Braces inside
        // nested values are removed as well.
        string formattedEventData = jsonString.Replace("{", string.Empty).Replace("}", string.Empty);

        this.CachedEvents.Add(new CachedEvent(DateTime.UtcNow, analyticsEvent.Tier, new string[] { analyticsEvent.Name, formattedEventData }));
    }

    public void SubmitUserUpdateEvent( IAnalyticsEvent userUpdateEvent )
    {
        //no-op
    }

    public void SubmitCurrencySpend( string item, string currency, int cost, int quantity )
    {
        //no-op
    }

    public void SubmitCurrencyBuy( string paymentProvider, string productId, string rewardCurrency, int rewardAmount, string localCurrency, double localCost, string storeReceipt, string storeSignature )
    {
        //no-op
    }

    public void SubmitCurrencyEarned(string currency, int amount)
    {
        //no-op
    }

    public void OnSessionStarting()
    {
        //no-op
    }

    public void OnSessionEnding()
    {
        //no-op
    }

    public string GetNamedEventJson(AnalyticsEvent analyticsEvent)
    {
        return "{}";
    }

    public void Dispose()
    {
        this.WriteCachedDataToDisk();
    }

    private void WriteCachedDataToDisk()
    {
        // The file name uses local time to the minute, while each line's timestamp is UTC. A
        // second write in the same minute overwrites the earlier file, because StreamWriter
        // replaces an existing file.
        string fileName = string.Format("Analytics_{0}.csv", DateTime.Now.ToString("yyyy-MM-dd_HH-mm"));
        string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, fileName);

        using (var writer = new StreamWriter(filePath))
        {
            foreach (var cachedEvent in this.CachedEvents)
            {
                // Each line reads: timestamp, tier, event name, body.
                writer.WriteLine(string.Format("{0}, {1}, {2}",
                                               cachedEvent.TimestampUtc.ToString("yyyy-MM-dd HH:mm:ss"),
                                               cachedEvent.StatTier.ToString(),
                                               string.Join(", ", cachedEvent.Input.ToArray())));
            }
        }
    }

    private class CachedEvent
    {
        public CachedEvent( DateTime timestampUtc, AnalyticsSubmitter.StatTier statTier, IEnumerable<string> input )
        {
            this.TimestampUtc = timestampUtc;
            this.StatTier = statTier;
            // Copies the input into a new list so later changes to the caller's array don't reach
            // the cached event.
            this.Input = new List<string>(input);
        }

        public DateTime TimestampUtc
        {
            get;
            private set;
        }

        public List<string> Input
        {
            get;
            private set;
        }

        public AnalyticsSubmitter.StatTier StatTier
        {
            get;
            private set;
        }
    }
}
