/// <summary>
/// Reports slot-machine opening statistics under "slot.open.average.data". It carries the session,
/// the consecutive-play value and the current attempts, followed by the average, minimum and
/// maximum times between opens, both plain and with a multiplier.
/// </summary>
public class SlotMachineOpenAverageDataEvent : AnalyticsEvent
{
	private const string EventName = "slot.open.average.data";

	/// <summary>
	/// The nine attributes enter the array in parameter order, with the three plain timings placed
	/// before the three multiplier timings.
	/// </summary>
	public SlotMachineOpenAverageDataEvent(AnalyticsAttributes.SessionID sessionID, AnalyticsAttributes.SlotConsecutivePlay slotConsequtivePlay, AnalyticsAttributes.SlotCurrentAttempts slotCurrentAttempts, AnalyticsAttributes.SlotAverageTimeBetweenOpen slotAverageTimeBetweenOpen, AnalyticsAttributes.SlotMinTimeBetweenOpen slotMinTimeBetweenOpen, AnalyticsAttributes.SlotMaxTimeBetweenOpen slotMaxTimeBetweenOpen, AnalyticsAttributes.SlotAverageTimeBetweenOpenWithMultiplier slotAverageTimeBetweenOpenWithMultiplier, AnalyticsAttributes.SlotMinTimeBetweenOpenWithMultiplier slotMinTimeBetweenOpenWithMultiplier, AnalyticsAttributes.SlotMaxTimeBetweenOpenWithMultiplier slotMaxTimeBetweenOpenWithMultiplier) 
		: base(EventName, new IAnalyticsEventAttribute[] { sessionID, slotConsequtivePlay, slotCurrentAttempts, slotAverageTimeBetweenOpen, slotMinTimeBetweenOpen, slotMaxTimeBetweenOpen, slotAverageTimeBetweenOpenWithMultiplier, slotMinTimeBetweenOpenWithMultiplier, slotMaxTimeBetweenOpenWithMultiplier })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		// Passes the event to the provider's generic SubmitEvent.
		provider.SubmitEvent(this);
	}
}
