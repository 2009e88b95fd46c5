/// <summary>
/// Sent when the Facebook legal screen is accepted or cancelled.
/// </summary>
public class FacebookLegalResponseAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// Name handed to the base event, under which this legal response is reported.
	/// </summary>
	private const string EventName = "Social.Facebook_Legal_Response";

	/// <summary>
	/// Attributes reach the base in this fixed order: session, whether the legal text was accepted,
	/// territory, then the three cumulative play times.
	/// </summary>
	public FacebookLegalResponseAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                           AnalyticsAttributes.FacebookAcceptedLegalText acceptedLegalText,
	                                           AnalyticsAttributes.Territory territory,
	                                           AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
	                                           AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
	                                           AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			acceptedLegalText,
			territory,
			cumulativeGameTime,
			cumulativeMissionTime,
			cumulativeEndlessModeTime,
		})
	{
	}

	/// <summary>
	/// Uses the provider's general SubmitEvent overload rather than SubmitUserUpdateEvent or a
	/// currency call, as this is a plain named event.
	/// </summary>
	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
