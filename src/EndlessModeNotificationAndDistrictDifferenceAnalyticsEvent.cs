/// <summary>
/// Sent with the time between the endless prompt being pressed and the endless district being
/// pressed.
/// </summary>
public class EndlessModeNotificationAndDistrictDifferenceAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Endless.Notification_And_District_Difference";

	public EndlessModeNotificationAndDistrictDifferenceAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                                                  AnalyticsAttributes.EndlessTimeBetweenNotificationAndPlay timeBetweenNotificationAndPlay)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			timeBetweenNotificationAndPlay,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
