/*
 * Reports a receipt check as valid under "receipts.valid_response", or, when asked, under that
 * name with the store product id appended. It carries the same attributes as the general receipt
 * response except the verification status. Submit passes it to the provider's SubmitEvent.
 */
using System;

public class ReceiptServerValidResponseAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "receipts.valid_response";

	/// <summary>
	/// When postFixWithProductId is true, dots in the product id become underscores and an
	/// underscore joins it to EventName, so "com.game.pack1" gives
	/// "receipts.valid_response_com_game_pack1". When it is false, the plain name is used and the
	/// product id does not affect the name.
	/// </summary>
	public ReceiptServerValidResponseAnalyticsEvent(AnalyticsAttributes.SessionID sessionID, AnalyticsAttributes.StoreProductId storeProductId,
		AnalyticsAttributes.RealWorldCurrencyUsed currencyUsed, AnalyticsAttributes.RealWorldCurrencySpent currencySpent,
		AnalyticsAttributes.TimeOfDay timeOfDay, AnalyticsAttributes.CurrencyTypeReceived gameCurrencyTypeReceived,
		AnalyticsAttributes.CurrencyReceived gameCurrencyReceived,
		AnalyticsAttributes.PlayerLevel playerLevel, AnalyticsAttributes.CampaignProgress campaignProgress,
		AnalyticsAttributes.CumulativeGameTime cumulativeGameTime, AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
		AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime, bool postFixWithProductId)
		 : base(postFixWithProductId ? string.Format("{0}_{1}", EventName, storeProductId.Value.Replace(".", "_")) : EventName, new IAnalyticsEventAttribute[] {
				sessionID, storeProductId, currencyUsed, currencySpent, timeOfDay, gameCurrencyTypeReceived, gameCurrencyReceived,
				playerLevel, campaignProgress, cumulativeGameTime, cumulativeMissionTime, cumulativeEndlessModeTime
		 })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
