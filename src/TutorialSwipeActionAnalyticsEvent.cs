/// <summary>
/// Event class for all tutorial floors where the player had to swipe something.
/// </summary>
public class TutorialSwipeActionAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Tutorial.Swipe_Tutorial_Action";

    /// <summary>
    /// Uses the same five attributes in the same order as TutorialTapActionAnalyticsEvent, so tap
    /// floors and swipe floors are told apart only by event name.
    /// </summary>
    public TutorialSwipeActionAnalyticsEvent (AnalyticsAttributes.SessionID sessionID, 
        AnalyticsAttributes.TimeTaken timeTaken, 
        AnalyticsAttributes.NumIncorrectTaps numTaps, 
        AnalyticsAttributes.NumIncorrectSwipes numSwipes, 
        AnalyticsAttributes.TimedOut timedOut) : base (EventName, new IAnalyticsEventAttribute[] { 
            sessionID, 
            timeTaken, 
            numTaps, 
            numSwipes, 
            timedOut
        })
    {
    }

    /// <summary>
    /// Uses the general SubmitEvent path with the Regular tier.
    /// </summary>
    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
}
