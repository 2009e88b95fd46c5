/// <summary>
/// Describes a real-money purchase of Cash, named "purchase." plus the caller's postfix, with
/// twelve attributes covering session, amount, player progress, play-time totals and payment
/// details. The constructor also keeps the plain values of the payment provider, cash amount, local
/// currency and local cost in private properties. Submit sends only the event itself to the
/// provider's SubmitEvent.
/// </summary>
public class PurchasedCashAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "purchase.";
	private const string RewardCurrency = "Cash";

	public PurchasedCashAnalyticsEvent(string eventNamePostfix, AnalyticsAttributes.SessionID sessionID,
	                                   AnalyticsAttributes.CashPurchased cashPurchased,
	                                   AnalyticsAttributes.PlayerLevel playerLevel,
	                                   AnalyticsAttributes.CampaignProgress campaignProgress,
	                                   AnalyticsAttributes.TimeOfDay timeOfDay,
	                                   AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
	                                   AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
	                                   AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime,
	                                   AnalyticsAttributes.IAPPurchaseID iapPurchaseID,
	                                   AnalyticsAttributes.PaymentProvider paymentProvider,
	                                   AnalyticsAttributes.LocalCurrency localCurrency,
	                                   AnalyticsAttributes.LocalCost localCost) : base(EventName + eventNamePostfix,
		new IAnalyticsEventAttribute[]
		{
			sessionID,
			cashPurchased,
			playerLevel,
			campaignProgress,
			timeOfDay,
			cumulativeGameTime,
			cumulativeMissionTime,
			cumulativeEndlessModeTime,
			iapPurchaseID,
			paymentProvider,
			localCurrency,
			localCost,
		})
	{
		// Each Value is read once here, after the base constructor already holds the attribute
		// array. Because the properties are string, int and double, a later change to an
		// attribute's Value leaves them as they were.
		this.PaymentProvider = paymentProvider.Value;
		this.RewardAmount = cashPurchased.Value;
		this.LocalCurrency = localCurrency.Value;
		this.LocalCost = localCost.Value;
	}

	private string PaymentProvider { get; set; }
	/// <summary>
	/// Holds the Cash amount taken from cashPurchased.Value, stored as an int.
	/// </summary>
	private int RewardAmount { get; set; }
	private string LocalCurrency { get; set; }
	private double LocalCost { get; set; }

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
