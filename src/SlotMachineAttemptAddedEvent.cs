/// <summary>
/// Reports that a slot-machine attempt was added, under "slot.attempt.added". It carries the
/// session, the consecutive-play value, the current attempts and whether Cash was bought before the
/// attempt purchase, and submits through the provider's SubmitEvent.
/// </summary>
public class SlotMachineAttemptAddedEvent : AnalyticsEvent
{
	private const string EventName = "slot.attempt.added";

	public SlotMachineAttemptAddedEvent(AnalyticsAttributes.SessionID sessionID,
	                                    AnalyticsAttributes.SlotConsecutivePlay slotConsequtivePlay,
	                                    AnalyticsAttributes.SlotCurrentAttempts slotCurrentAttempts,
	                                    AnalyticsAttributes.SlotBoughtCashBeforeAttemptPurchase slotBoughtCash)
		: base(EventName, new IAnalyticsEventAttribute[]
			{ sessionID, slotConsequtivePlay, slotCurrentAttempts, slotBoughtCash })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
