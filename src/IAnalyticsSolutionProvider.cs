using System;

/// <summary>
/// An analytics service that AnalyticsSubmitter hands its events to.
/// </summary>
public interface IAnalyticsSolutionProvider : IDisposable
{
	string Name { get; }

	/// <summary>
	/// Whether purchase events are to be sent to this provider only after the receipt has been verified.
	/// </summary>
	bool ShouldSubmitWithReceiptValidation { get; }

	void SubmitEvent(params string[] values);
	void SubmitEvent(AnalyticsSubmitter.StatTier tier, params string[] values);
	void SubmitEvent(IAnalyticsEvent analyticsEvent);
	void SubmitUserUpdateEvent(IAnalyticsEvent userUpdateEvent);
	void SubmitCurrencySpend(string item, string currency, int cost, int quantity);
	void SubmitCurrencyBuy(string paymentProvider, string productId, string rewardCurrency, int rewardAmount, string localCurrency, double localCost, string storeReceipt, string storeSignature);
	void SubmitCurrencyEarned(string currency, int amount);
	void OnSessionStarting();
	void OnSessionEnding();
	string GetNamedEventJson(AnalyticsEvent analyticsEvent);
}
