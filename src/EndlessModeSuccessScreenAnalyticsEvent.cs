/// <summary>
/// Sent when the endless mode report card is shown, with the contents of the bonus bags.
/// </summary>
public class EndlessModeSuccessScreenAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Endless.Success_Screen";

	public EndlessModeSuccessScreenAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                              AnalyticsAttributes.BonusBagsContents bonusBagsContents)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			bonusBagsContents,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
