/// <summary>
/// Reports leaving the tattoo perk menu without buying, as "tattoo.perk_exit_no_buy". It carries
/// the tattoo, the slots remaining and the time spent, which is the purchase event's set without
/// the perk and the slot filled.
/// </summary>
public class TattooPerksNoBuyAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "tattoo.perk_exit_no_buy";

	public TattooPerksNoBuyAnalyticsEvent(AnalyticsAttributes.SessionID sessionID, AnalyticsAttributes.TattooBoughtPerkFor tattooID, 
		AnalyticsAttributes.TattooPerkSlotsRemaining slotsRemaining, AnalyticsAttributes.TimeSpentInMenu timeSpent) 
		 : base(EventName, new IAnalyticsEventAttribute[] {
				sessionID, tattooID, slotsRemaining, timeSpent
		 })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
