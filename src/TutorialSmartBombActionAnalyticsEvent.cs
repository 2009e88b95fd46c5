/// <summary>
/// Event class for smart bomb tutorial floors.
/// </summary>
public class TutorialSmartBombActionAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Tutorial.SmartBomb_Tutorial_Action";

    /// <summary>
    /// Nine attributes go out in parameter order. Here time taken comes before floor id, the
    /// reverse of the tutorial floor events, so code that reads attributes by position cannot
    /// assume one layout.
    /// </summary>
    public TutorialSmartBombActionAnalyticsEvent(AnalyticsAttributes.SessionID sessionID, 
        AnalyticsAttributes.TimeTaken timeTaken, 
        AnalyticsAttributes.FloorId floorId,
        AnalyticsAttributes.NumIncorrectTaps numTaps, 
        AnalyticsAttributes.NumIncorrectSwipes numSwipes, 
        AnalyticsAttributes.NumTargetedEnemies numTargets, 
        AnalyticsAttributes.NumTagsUsed numTags,
        AnalyticsAttributes.NumEnemiesKilled numEnemies,
        AnalyticsAttributes.SmartBombExpireState expireState) : base (EventName, new IAnalyticsEventAttribute[] { 
            sessionID, 
            timeTaken, 
            floorId, 
            numTaps, 
            numSwipes, 
            numTargets, 
            numTags, 
            numEnemies, 
            expireState
        })
    {
    }

    /// <summary>
    /// Goes through the provider's general SubmitEvent path, like the other tutorial events.
    /// </summary>
    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
}
