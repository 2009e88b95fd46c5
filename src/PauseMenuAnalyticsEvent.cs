/// <summary>
/// Sent during the start tutorial when the pause menu closes: how long it was open, how it was
/// left and how often each objective's info was opened.
/// </summary>
public class PauseMenuAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// This is the name the base event is built with. Every instance of this event shares it.
	/// </summary>
	private const string EventName = "Tutorial.Pause_Menu";

	/// <summary>
	/// Attributes enter the base's array in parameter order: the exit option follows the viewing
	/// time, and the time in level and the pause count come last. The three info click counts share
	/// one type, so swapping them at a call site compiles and reorders them without any error.
	/// </summary>
	public PauseMenuAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                               AnalyticsAttributes.FloorId floorId,
	                               AnalyticsAttributes.TimeViewed timeViewed,
	                               AnalyticsAttributes.PauseMenuExitOption exitOption,
	                               AnalyticsAttributes.NumInfoClicks infoClicks1,
	                               AnalyticsAttributes.NumInfoClicks infoClicks2,
	                               AnalyticsAttributes.NumInfoClicks infoClicks3,
	                               AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
	                               AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
	                               AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime,
	                               AnalyticsAttributes.TimeInLevel timeInLevel,
	                               AnalyticsAttributes.PauseCount pauseCount)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			floorId,
			timeViewed,
			exitOption,
			infoClicks1,
			infoClicks2,
			infoClicks3,
			cumulativeGameTime,
			cumulativeMissionTime,
			cumulativeEndlessModeTime,
			timeInLevel,
			pauseCount,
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
