/// <summary>
/// Describes a real-money purchase of Gold, named "purchase." plus the caller's postfix, so postfix
/// "Gold_Pack1" gives "purchase.Gold_Pack1". Its twelve attributes match the Cash purchase event,
/// with the Gold amount in place of Cash. The constructor also keeps the plain payment provider,
/// Gold amount, local currency and local cost in private properties. Submit sends only the event to
/// SubmitEvent.
/// </summary>
public class PurchasedGoldAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "purchase.";
	private const string RewardCurrency = "Gold";

	public PurchasedGoldAnalyticsEvent(string eventNamePostfix, AnalyticsAttributes.SessionID sessionID,
	                                   AnalyticsAttributes.GoldPurchased goldPurchased,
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
			goldPurchased,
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
		// Each Value is read once, after the base constructor has the attribute array. The string,
		// int and double properties keep those readings even if an attribute's Value changes
		// later.
		this.RewardAmount = goldPurchased.Value;
		this.PaymentProvider = paymentProvider.Value;
		this.LocalCurrency = localCurrency.Value;
		this.LocalCost = localCost.Value;
	}

	private string PaymentProvider { get; set; }
	/// <summary>
	/// Holds the Gold amount taken from goldPurchased.Value, stored as an int.
	/// </summary>
	private int RewardAmount { get; set; }
	private string LocalCurrency { get; set; }
	private double LocalCost { get; set; }

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
