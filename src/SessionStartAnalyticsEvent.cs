/// <summary>
/// Builds a "session_start" event with session, date, time of day, absolute day, device model and
/// territory. This is the session-end set without the length and play-time totals.
/// </summary>
public class SessionStartAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "session_start";

	public SessionStartAnalyticsEvent(AnalyticsAttributes.SessionID sessionID, AnalyticsAttributes.Date date,
	                                  AnalyticsAttributes.TimeOfDay timeOfDay,
	                                  AnalyticsAttributes.AbsoluteDay absoluteDay,
	                                  AnalyticsAttributes.DeviceModel deviceModel,
	                                  AnalyticsAttributes.Territory territory) : base(EventName,
		new IAnalyticsEventAttribute[] { sessionID, date, timeOfDay, absoluteDay, deviceModel, territory })
	{
	}

	/// <summary>
	/// Empty: submitting does not call the provider.
	/// </summary>
	public override void Submit(IAnalyticsSolutionProvider provider)
	{
	}
}
