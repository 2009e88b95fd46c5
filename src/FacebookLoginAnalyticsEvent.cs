/// <summary>
/// Social event named "Social.Facebook_Login" that records whether the login action succeeded,
/// together with the session and the three cumulative play-time totals. The constructor forwards
/// the fixed name and the five attributes to the base in parameter order. Submit passes the event
/// unchanged to the provider's SubmitEvent.
/// </summary>
public class FacebookLoginAnalyticsEvent : AnalyticsEvent 
{
	private const string EventName = "Social.Facebook_Login";

	
	/// <summary>
	/// Takes the same attribute set as the logout event; only the fixed name differs.
	/// </summary>
	public FacebookLoginAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
										AnalyticsAttributes.FacebookActionSuccess actionSuccessful,
										AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
										AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
										AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessTime) : base(EventName,
	                                                                                                                 sessionID,
	                                                                                                                 actionSuccessful,
	                                                                                                                 cumulativeGameTime,
	                                                                                                                 cumulativeMissionTime,
	                                                                                                                 cumulativeEndlessTime)

	{
		
	}
	
	
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
