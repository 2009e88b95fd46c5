/// <summary>
/// Sent during the start tutorial when the intro movie ends within a minute, with how long it was
/// watched.
/// </summary>
public class IntroMovieAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Tutorial.Intro_Movie";

	public IntroMovieAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                AnalyticsAttributes.TimeViewed timeViewed)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			sessionID,
			timeViewed,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
