/// <summary>
/// Sent the first time the endless mode prompt is pressed.
/// </summary>
public class EndlessModeNotificationPressedAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// Passed to the base class as the event's name; each event class in this document has its own.
	/// </summary>
	private const string EventName = "Endless.Notification_Pressed";

	/// <summary>
	/// The four attributes reach the base in the order listed, session first.
	/// </summary>
	public EndlessModeNotificationPressedAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                                    AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
	                                                    AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
	                                                    AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			cumulativeGameTime,
			cumulativeMissionTime,
			cumulativeEndlessModeTime,
		})
	{
	}

	/// <summary>
	/// Hands this whole event to the provider, as every event class here does.
	/// </summary>
	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
