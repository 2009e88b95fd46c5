/// <summary>
/// Describes an in-game purchase named "game_purchase." plus a postfix, with ten attributes that
/// include the item, how many were bought, which currency paid and how much. Unlike the other
/// purchase events, its Submit makes two provider calls: first a currency-spend report built from
/// four of those attributes, then the generic event.
/// </summary>
public class PurchasedItemAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "game_purchase.";

	public PurchasedItemAnalyticsEvent(string eventNamePostfix, AnalyticsAttributes.SessionID sessionID,
	                                   AnalyticsAttributes.PurchaseId purchaseId,
	                                   AnalyticsAttributes.PlayerLevel playerLevel,
	                                   AnalyticsAttributes.CampaignProgress campaignProgress,
	                                   AnalyticsAttributes.FloorId floorID,
	                                   AnalyticsAttributes.PurchaseOriginType originType,
	                                   AnalyticsAttributes.InventoryItem inventoryItem,
	                                   AnalyticsAttributes.InventoryItemCount inventoryItemCount,
	                                   AnalyticsAttributes.CurrencyUsed currencyUsed,
	                                   AnalyticsAttributes.CurrencySpent currencySpent) : base(EventName + eventNamePostfix,
		new IAnalyticsEventAttribute[]
		{
			sessionID,
			purchaseId,
			playerLevel,
			campaignProgress,
			floorID,
			originType,
			inventoryItem,
			inventoryItemCount,
			currencyUsed,
			currencySpent,
		})
	{
		// Keeping the attribute objects themselves lets Submit read their values later, so these
		// four must be set for Submit to work.
		this.InventoryItem = inventoryItem;
		this.InventoryItemCount = inventoryItemCount;
		this.CurrencyUsed = currencyUsed;
		this.CurrencySpent = currencySpent;
	}

	private AnalyticsAttributes.InventoryItem InventoryItem { get; set; }
	private AnalyticsAttributes.InventoryItemCount InventoryItemCount { get; set; }
	private AnalyticsAttributes.CurrencyUsed CurrencyUsed { get; set; }
	private AnalyticsAttributes.CurrencySpent CurrencySpent { get; set; }

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		// CurrencyUsed.Value is turned into text with ToString, so the provider gets the currency
		// as a string, while the spent amount and the item count are passed as their Values.
		provider.SubmitCurrencySpend(InventoryItem.Value, CurrencyUsed.Value.ToString(), CurrencySpent.Value,
			InventoryItemCount.Value);
		provider.SubmitEvent(this);
	}
}
