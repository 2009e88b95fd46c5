/// <summary>
/// Sent the first time in a session that a player with no endless progress presses the endless
/// district.
/// </summary>
public class EndlessModeDistrictPressedAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Endless.District_Pressed";

	public EndlessModeDistrictPressedAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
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

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
