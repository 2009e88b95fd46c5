/// <summary>
/// Sent when a perk found in endless mode is redeemed, with the play times at which it was
/// collected and redeemed.
/// </summary>
public class EndlessModeRedeemMysteryItemEvent : AnalyticsEvent
{
	/// <summary>
	/// Handed to the AnalyticsEvent base constructor as the event's name, together with the
	/// attribute array built below.
	/// </summary>
	private const string EventName = "Endless.Redeem_Mystery_Item";

	/// <summary>
	/// The attributes go to the base in parameter order: session, item and floor, then the two
	/// collected times before the two redeemed times, with mission time before endless time in each
	/// pair.
	/// </summary>
	public EndlessModeRedeemMysteryItemEvent(AnalyticsAttributes.SessionID sessionID,
	                                         AnalyticsAttributes.InventoryItem inventoryItem,
	                                         AnalyticsAttributes.FloorId floorId,
	                                         AnalyticsAttributes.PerkCollectedMissionTime collectedMissionTime,
	                                         AnalyticsAttributes.PerkCollectedEndlessTime collectedEndlessTime,
	                                         AnalyticsAttributes.PerkRedeemedMissionTime redeemedMissionTime,
	                                         AnalyticsAttributes.PerkRedeemedEndlessTime redeemedEndlessTime)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			inventoryItem,
			floorId,
			collectedMissionTime,
			collectedEndlessTime,
			redeemedMissionTime,
			redeemedEndlessTime,
		})
	{
	}

	/// <summary>
	/// The provider is given the whole event rather than its separate attributes.
	/// </summary>
	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		// A null provider throws a NullReferenceException here.
		provider.SubmitEvent(this);
	}
}
