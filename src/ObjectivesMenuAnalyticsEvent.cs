/// <summary>
/// Sent during the start tutorial when the objectives menu closes: how long it was open and how
/// often each objective's info was opened.
/// </summary>
public class ObjectivesMenuAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// This is the name the base event is built with. Every instance of this event shares it.
	/// </summary>
	private const string EventName = "Tutorial.Objectives_Menu";

	/// <summary>
	/// Each attribute enters the base's array in parameter order. The three info click counts share
	/// one type, so swapping them at a call site compiles and silently reorders them.
	/// </summary>
	public ObjectivesMenuAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                    AnalyticsAttributes.FloorId floorId,
	                                    AnalyticsAttributes.TimeViewed timeViewed,
	                                    AnalyticsAttributes.NumInfoClicks infoClicks1,
	                                    AnalyticsAttributes.NumInfoClicks infoClicks2,
	                                    AnalyticsAttributes.NumInfoClicks infoClicks3,
	                                    AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
	                                    AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
	                                    AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			floorId,
			timeViewed,
			infoClicks1,
			infoClicks2,
			infoClicks3,
			cumulativeGameTime,
			cumulativeMissionTime,
			cumulativeEndlessModeTime,
		})
	{
	}

	/// <summary>
	/// The provider is handed this event itself and chooses how to send it.
	/// </summary>
	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
