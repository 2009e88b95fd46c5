/// <summary>
/// Reports whether a tutorial screen was skipped and how long it was viewed, under "Tutorial.Skip_"
/// plus the screen name, so "Intro" gives "Tutorial.Skip_Intro".
/// </summary>
public class SkipScreenAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Tutorial.Skip_";

	public SkipScreenAnalyticsEvent(string screenName, AnalyticsAttributes.SessionID sessionID,
	                                AnalyticsAttributes.WasSkipped wasSkipped, AnalyticsAttributes.TimeViewed timeViewed)
		: base(EventName + screenName, new IAnalyticsEventAttribute[] { sessionID, wasSkipped, timeViewed })
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
