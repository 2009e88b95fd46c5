/// <summary>
/// Reports a press on a recommended item under "Recommendation_Item.Pressed". It carries the
/// session, item type and item, and passes itself to the provider's SubmitEvent when submitted.
/// </summary>
public class RecommendationItemAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Recommendation_Item.Pressed";

	public RecommendationItemAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                        AnalyticsAttributes.RecommendationItemType itemType,
	                                        AnalyticsAttributes.RecommendationItem item)
		: base(EventName, new IAnalyticsEventAttribute[] { sessionID, itemType, item })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
