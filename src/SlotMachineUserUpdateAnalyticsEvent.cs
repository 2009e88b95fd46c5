/// <summary>
/// Sends running slot-machine totals of Gold won, Cash won and Cash spent as a "User" update, with
/// no session id among its attributes.
/// </summary>
public class SlotMachineUserUpdateAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "User";

	public SlotMachineUserUpdateAnalyticsEvent(AnalyticsAttributes.SlotGoldWinAmount totalGoldWinAmount,
	                                           AnalyticsAttributes.SlotCashWinAmount totalCashWinAmount,
	                                           AnalyticsAttributes.SlotCashSpentAmount totalCashSpentAmount) :
		base(EventName, new IAnalyticsEventAttribute[]
		{
			totalGoldWinAmount,
			totalCashWinAmount,
			totalCashSpentAmount,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		// Uses SubmitUserUpdateEvent rather than SubmitEvent, the only event in this set routed
		// that way.
		provider.SubmitUserUpdateEvent(this);
	}
}
