/// <summary>
/// Event class for specializations of floors where the player has to swipe something.
/// </summary>
public class TutorialSwipeActionAnalyticsEventAny : AnalyticsEvent
{
	/// <summary>
	/// This prefix ends in an underscore, and the constructor appends EventID to it: an EventID of
	/// "Left" gives "Tutorial.Swipe_Tutorial_Action_Left", and a null EventID leaves the prefix
	/// alone.
	/// </summary>
	private const string EventName = "Tutorial.Swipe_Tutorial_Action_";

    /// <summary>
    /// EventID chooses the concrete event name, so each floor variant is counted as a separate
    /// event. The seven incorrect-swipe counts share one type and are distinguished only by their
    /// positions, A through G.
    /// </summary>
    public TutorialSwipeActionAnalyticsEventAny (string EventID, AnalyticsAttributes.SessionID sessionID, 
        AnalyticsAttributes.TimeTaken timeTaken, 
        AnalyticsAttributes.NumIncorrectTaps numTaps, 
        AnalyticsAttributes.NumIncorrectSwipes numSwipesDirA, 
        AnalyticsAttributes.NumIncorrectSwipes numSwipesDirB, 
        AnalyticsAttributes.NumIncorrectSwipes numSwipesDirC, 
        AnalyticsAttributes.NumIncorrectSwipes numSwipesDirD, 
        AnalyticsAttributes.NumIncorrectSwipes numSwipesDirE, 
        AnalyticsAttributes.NumIncorrectSwipes numSwipesDirF, 
        AnalyticsAttributes.NumIncorrectSwipes numSwipesDirG,
        AnalyticsAttributes.TimedOut timedOut) : base (EventName + EventID, new IAnalyticsEventAttribute[] { 
            sessionID, 
            timeTaken, 
            numTaps, 
            numSwipesDirA, 
            numSwipesDirB, 
            numSwipesDirC, 
            numSwipesDirD, 
            numSwipesDirE, 
            numSwipesDirF, 
            numSwipesDirG, 
            timedOut
        })
    {
    }

    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
}
