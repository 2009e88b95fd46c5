/// <summary>
/// Describes an in-game purchase named "game_purchase." followed by the caller's postfix, so
/// postfix "Sword" yields "game_purchase.Sword". The constructor fixes seven attributes: session,
/// item, player level, campaign progress, floor, origin type and purchase id. Submit hands the
/// whole event to the provider's SubmitEvent.
/// </summary>
public class PurchasedAnyItemAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "game_purchase.";

	/// <summary>
	/// An empty postfix leaves the name ending in the dot.
	/// </summary>
	public PurchasedAnyItemAnalyticsEvent(string eventNamePostfix, AnalyticsAttributes.SessionID sessionID,
	                                      AnalyticsAttributes.InventoryItem itemId,
	                                      AnalyticsAttributes.PlayerLevel playerLevel,
	                                      AnalyticsAttributes.CampaignProgress campaignProgress,
	                                      AnalyticsAttributes.FloorId floorID,
	                                      AnalyticsAttributes.PurchaseOriginType originType,
	                                      AnalyticsAttributes.PurchaseId purchaseId) : base(EventName + eventNamePostfix,
		new IAnalyticsEventAttribute[]
		{
			sessionID,
			itemId,
			playerLevel,
			campaignProgress,
			floorID,
			originType,
			purchaseId,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
