/// <summary>
/// Reports that A/B test group data arrived, under "ABTests.Received_Data". It carries only the
/// session id and the received test groups, and submits through the provider's SubmitEvent.
/// </summary>
public class ReceivedAbTestsAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "ABTests.Received_Data";

	public ReceivedAbTestsAnalyticsEvent(AnalyticsAttributes.SessionID sessionId,
	                                     AnalyticsAttributes.AbTestGroups abTestGroups) : base(EventName,
		new IAnalyticsEventAttribute[] { sessionId, abTestGroups })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
