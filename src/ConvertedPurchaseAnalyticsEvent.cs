/// <summary>
/// Purchase made with game currency by a player who has bought cash or gold, numbered from that
/// player's first purchase after converting.
/// </summary>
public class ConvertedPurchaseAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// Handed to the base constructor as the event name; unlike the user-profile update events,
	/// this one travels as an ordinary event.
	/// </summary>
	private const string EventName = "game_purchase.Converted_Purchase";

	/// <summary>
	/// Wraps the ten attributes in an array in parameter order, session first and cumulative
	/// endless time last, so the base event keeps them in that order.
	/// </summary>
	public ConvertedPurchaseAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                       AnalyticsAttributes.InventoryItem inventoryItem,
	                                       AnalyticsAttributes.CurrencyUsed currencyUsed,
	                                       AnalyticsAttributes.ConvertedPurchaseId convertedPurchaseId,
	                                       AnalyticsAttributes.ConvertedGUID convertedGUID,
	                                       AnalyticsAttributes.TotalCurrentCurrency totalCurrentCurrency,
	                                       AnalyticsAttributes.TimeOfDay timeOfDay,
	                                       AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
	                                       AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
	                                       AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			inventoryItem,
			currencyUsed,
			convertedPurchaseId,
			convertedGUID,
			totalCurrentCurrency,
			timeOfDay,
			cumulativeGameTime,
			cumulativeMissionTime,
			cumulativeEndlessModeTime,
		})
	{
	}

	/// <summary>
	/// Sends the event through the provider's general channel rather than SubmitUserUpdateEvent, so
	/// it is logged as a separate purchase occurrence.
	/// </summary>
	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
