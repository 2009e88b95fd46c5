/// <summary>
/// Builds a "session_end" event with ten attributes: session, date, time of day, absolute day,
/// session length, cumulative game, mission and endless-mode times, device model and territory. The
/// attributes are gathered at construction, but Submit does not forward them.
/// </summary>
public class SessionEndAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "session_end";

	public SessionEndAnalyticsEvent(AnalyticsAttributes.SessionID sessionID, AnalyticsAttributes.Date date,
	                                AnalyticsAttributes.TimeOfDay timeOfDay, AnalyticsAttributes.AbsoluteDay absoluteDay,
	                                AnalyticsAttributes.SessionLength sessionLength,
	                                AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
	                                AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
	                                AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime,
	                                AnalyticsAttributes.DeviceModel deviceModel, AnalyticsAttributes.Territory territory)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			date,
			timeOfDay,
			absoluteDay,
			sessionLength,
			cumulativeGameTime,
			cumulativeMissionTime,
			cumulativeEndlessModeTime,
			deviceModel,
			territory,
		})
	{
	}

	/// <summary>
	/// The body is empty, so Submit never calls the provider and nothing from this event reaches it
	/// through this method.
	/// </summary>
	public override void Submit(IAnalyticsSolutionProvider provider)
	{
	}
}
