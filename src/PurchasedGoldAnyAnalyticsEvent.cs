/// <summary>
/// Records any real-money Gold purchase under the single fixed name "purchase.Gold_IAP_Any", unlike
/// the postfixed per-purchase Gold event. Its eleven attributes identify the purchase by
/// GoldPurchasedID and carry a converted GUID and the player's total currency in place of payment
/// provider and local price. No values are kept outside the attribute array, and Submit only calls
/// the provider's SubmitEvent.
/// </summary>
public class PurchasedGoldAnyAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "purchase.Gold_IAP_Any";
	private const string RewardCurrency = "Gold";

	/// <summary>
	/// Parameter order sets the attribute order in the array handed to the base constructor.
	/// </summary>
	public PurchasedGoldAnyAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                      AnalyticsAttributes.GoldPurchasedID goldPurchasedID,
	                                      AnalyticsAttributes.PlayerLevel playerLevel,
	                                      AnalyticsAttributes.CampaignProgress campaignProgress,
	                                      AnalyticsAttributes.TimeOfDay timeOfDay,
	                                      AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
	                                      AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
	                                      AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime,
	                                      AnalyticsAttributes.IAPPurchaseID iapPurchaseID,
	                                      AnalyticsAttributes.ConvertedGUID convertedGUID,
	                                      AnalyticsAttributes.TotalCurrentCurrency totalCurrency) : base(EventName,
		new IAnalyticsEventAttribute[]
		{
			sessionID,
			goldPurchasedID,
			playerLevel,
			campaignProgress,
			timeOfDay,
			cumulativeGameTime,
			cumulativeMissionTime,
			cumulativeEndlessModeTime,
			iapPurchaseID,
			convertedGUID,
			totalCurrency,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
