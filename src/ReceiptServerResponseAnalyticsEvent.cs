/// <summary>
/// Reports the outcome of a receipt check under the fixed name "receipts.response". Its thirteen
/// attributes are the store product, the real-money currency and amount, the time of day, the
/// verification status, the game currency type and amount received, player level, campaign progress
/// and play-time totals. Submit passes it to the provider's SubmitEvent.
/// </summary>
public class ReceiptServerResponseAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "receipts.response";

	/// <summary>
	/// verifiedState is the one attribute this event has that the valid-response event lacks.
	/// </summary>
	public ReceiptServerResponseAnalyticsEvent(AnalyticsAttributes.SessionID sessionID, AnalyticsAttributes.StoreProductId storeProductId,
		AnalyticsAttributes.RealWorldCurrencyUsed currencyUsed, AnalyticsAttributes.RealWorldCurrencySpent currencySpent,
		AnalyticsAttributes.TimeOfDay timeOfDay, AnalyticsAttributes.VerificationStatus verifiedState,
		AnalyticsAttributes.CurrencyTypeReceived gameCurrencyTypeReceived, AnalyticsAttributes.CurrencyReceived gameCurrencyReceived,
		AnalyticsAttributes.PlayerLevel playerLevel, AnalyticsAttributes.CampaignProgress campaignProgress,
		AnalyticsAttributes.CumulativeGameTime cumulativeGameTime, AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
		AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime)
		 : base(EventName, new IAnalyticsEventAttribute[] {
				sessionID, storeProductId, currencyUsed, currencySpent, timeOfDay, verifiedState, gameCurrencyTypeReceived,
				gameCurrencyReceived, playerLevel, campaignProgress, cumulativeGameTime, cumulativeMissionTime, cumulativeEndlessModeTime
		 })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
