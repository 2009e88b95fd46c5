/// <summary>
/// Event class to record the first action after a Tutorial was started.
/// This means any kind of tap or swipe.
/// </summary>
public class TutorialFirstActionAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// The name is the key the analytics service groups on. Renaming it starts a new series there.
	/// </summary>
	private const string EventName = "Tutorial.First_Action_Any";
	
    /// <summary>
    /// Sent once per tutorial start, with how long it took until the first tap or swipe and which
    /// of the two it was.
    /// </summary>
    public TutorialFirstActionAnalyticsEvent (AnalyticsAttributes.SessionID sessionID,
        AnalyticsAttributes.TimeTilFirstContact timeTilContact,
        AnalyticsAttributes.FirstContactType firstContactType) : base (EventName, new IAnalyticsEventAttribute[] { 
            sessionID,
            timeTilContact,
            firstContactType
        })
    {
    }

    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
}
