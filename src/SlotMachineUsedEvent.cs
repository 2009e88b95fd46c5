/// <summary>
/// Reports one slot-machine play as "slot.used". It carries the session, the consecutive-play
/// value, the current attempts, the winning combination and the Gold and Cash won, and submits
/// through the provider's SubmitEvent.
/// </summary>
public class SlotMachineUsedEvent : AnalyticsEvent
{
	private const string EventName = "slot.used";

	/// <summary>
	/// Gold and Cash winnings are separate required parameters, so every play supplies both
	/// amounts.
	/// </summary>
	public SlotMachineUsedEvent(AnalyticsAttributes.SessionID sessionID, AnalyticsAttributes.SlotConsecutivePlay slotConsequtivePlay,
	                            AnalyticsAttributes.SlotCurrentAttempts slotCurrentAttempts,
	                            AnalyticsAttributes.SlotWinCombination slotWinCombination,
	                            AnalyticsAttributes.SlotGoldWinAmount slotGoldWinAmount,
	                            AnalyticsAttributes.SlotCashWinAmount slotCashWinAmount) : base(EventName,
		new IAnalyticsEventAttribute[]
		{
			sessionID,
			slotConsequtivePlay,
			slotCurrentAttempts,
			slotWinCombination,
			slotGoldWinAmount,
			slotCashWinAmount,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
