/// <summary>
/// Records a purchase under the fixed name "game_purchase.Item_Any", with seven attributes:
/// session, item, currency used, campaign progress, floor, purchase id and total currency. Submit
/// hands the event to the provider's SubmitEvent and makes no separate currency-spend report.
/// </summary>
public class PurchasedAnyAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "game_purchase.Item_Any";

	public PurchasedAnyAnalyticsEvent(AnalyticsAttributes.SessionID sessionID, AnalyticsAttributes.InventoryItem itemId,
	                                  AnalyticsAttributes.CurrencyUsed currencyUsed,
	                                  AnalyticsAttributes.CampaignProgress campaignProgress,
	                                  AnalyticsAttributes.FloorId floorID, AnalyticsAttributes.PurchaseId purchaseId,
	                                  AnalyticsAttributes.TotalCurrentCurrency totalCurrency) : base(EventName,
		new IAnalyticsEventAttribute[]
		{ sessionID, itemId, currencyUsed, campaignProgress, floorID, purchaseId, totalCurrency })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
