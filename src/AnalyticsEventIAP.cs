/// <summary>
/// Two event types for in-app purchases. The first is named "purchase." plus a suffix the caller
/// gives, and carries session, local price, progress and play-time attributes. The second is named
/// "User" and carries the three receipt verification counts. Each type hands its name and
/// attributes to the AnalyticsEvent base constructor. When Submit is called, the purchase event
/// passes itself to the provider's SubmitEvent, and the user event passes itself to
/// SubmitUserUpdateEvent.
/// </summary>
public class IAPAnalyticsEvent : AnalyticsEvent 
{
	/// <summary>
	/// Prefix that the suffix is joined to. A suffix of "Gems" makes the name "purchase.Gems", and
	/// a null suffix leaves just "purchase.".
	/// </summary>
	private const string EventName = "purchase.";
	
	public IAPAnalyticsEvent(string eventNamePostfix,
											AnalyticsAttributes.SessionID sessionID,
											AnalyticsAttributes.LocalCurrency localCurrency,
											AnalyticsAttributes.LocalCost localCost,
											AnalyticsAttributes.PlayerLevel playerLevel,
											AnalyticsAttributes.CampaignProgress campaignProgress,
											AnalyticsAttributes.TimeOfDay timeOfDay,
											AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
											AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
											AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime) : base(EventName + eventNamePostfix,
	                                                                                                                 sessionID,
	                                                                                                                 localCurrency,
	                                                                                                                 localCost,
	                                                                                                                 playerLevel,
	                                                                                                                 campaignProgress,
	                                                                                                                 timeOfDay,
																													 cumulativeGameTime,
	                                                                                 								 cumulativeMissionTime,
	                                                                                 								 cumulativeEndlessModeTime)
	{
		
	}

	
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
public class IAPUserUpdateAnalyticsEvent : AnalyticsEvent
{
    private const string EventName = "User";

    /// <summary>
    /// Takes no session ID. Only the three receipt verification counts are handed to the base,
    /// under the fixed name.
    /// </summary>
    public IAPUserUpdateAnalyticsEvent(AnalyticsAttributes.ReceiptVerifyInvalids receiptVerifyInvalids,
                                       AnalyticsAttributes.ReceiptVerifyValids receiptVerifyValids,
                                       AnalyticsAttributes.ReceiptVerifyFails receiptVerifyFails)
            : base(EventName,
                   receiptVerifyInvalids,
                   receiptVerifyValids,
                   receiptVerifyFails)
    {
        
    }

    
    public override void Submit(IAnalyticsSolutionProvider provider) 
    {
		// Goes to the provider's user-update call instead of SubmitEvent, so the provider handles
		// it on its user-update path.
		provider.SubmitUserUpdateEvent(this);
    }
}
