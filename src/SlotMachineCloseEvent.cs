/// <summary>
/// Reports the slot machine closing as "slot.close", with the session, the consecutive-play value
/// and the current attempts. These are the same three attributes as the open event, and it submits
/// through SubmitEvent.
/// </summary>
public class SlotMachineCloseEvent : AnalyticsEvent
{
	private const string EventName = "slot.close";

	public SlotMachineCloseEvent(AnalyticsAttributes.SessionID sessionID,
	                             AnalyticsAttributes.SlotConsecutivePlay slotConsequtivePlay,
	                             AnalyticsAttributes.SlotCurrentAttempts slotCurrentAttempts) : base(EventName,
		new IAnalyticsEventAttribute[] { sessionID, slotConsequtivePlay, slotCurrentAttempts })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
