/// <summary>
/// Reports buying a tattoo perk under the name "tattoo.perk_purchase". Its attributes are the perk,
/// the tattoo it was bought for, the slot filled, the slots left and the time spent in the menu.
/// Submit passes it to the provider's SubmitEvent.
/// </summary>
public class PurchasedTattooPerkAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "tattoo.perk_purchase";

	public PurchasedTattooPerkAnalyticsEvent(AnalyticsAttributes.SessionID sessionID, AnalyticsAttributes.TattooPerkPurchased perkID,
		AnalyticsAttributes.TattooBoughtPerkFor tattooID, AnalyticsAttributes.TattooSlotFilled slotFilled,
		AnalyticsAttributes.TattooPerkSlotsRemaining slotsRemaining, AnalyticsAttributes.TimeSpentInMenu timeSpent)
		 : base(EventName, new IAnalyticsEventAttribute[] {
				sessionID, perkID, tattooID, slotFilled, slotsRemaining, timeSpent
		 })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
