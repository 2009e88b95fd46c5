/// <summary>
/// Reports the slot machine opening as "slot.open", with the session, the consecutive-play value
/// and the current attempts. These are the same three attributes as the close event, and it submits
/// through SubmitEvent.
/// </summary>
public class SlotMachineOpenEvent : AnalyticsEvent
{
	private const string EventName = "slot.open";

	public SlotMachineOpenEvent(AnalyticsAttributes.SessionID sessionID,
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
