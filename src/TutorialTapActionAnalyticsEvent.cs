/// <summary>
/// Event class for all tutorial floors where the player has to tap on something.
/// </summary>
public class TutorialTapActionAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Tutorial.Tap_Tutorial_Action";

    /// <summary>
    /// Same shape as the swipe event. Only the event name separates tap floors from swipe floors.
    /// </summary>
    public TutorialTapActionAnalyticsEvent (AnalyticsAttributes.SessionID sessionID,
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
    /// Routed as a regular event.
    /// </summary>
    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
	
}
