/// <summary>
/// Event class for when the player completed a tutorial floor.
/// </summary>
public class TutorialFloorCompletedAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// TutorialFloorFailedAnalyticsEvent sends the same attribute list under
	/// "Tutorial.Floor_Failed", so only this name marks the floor as cleared.
	/// </summary>
	private const string EventName = "Tutorial.Floor_Completed";
	
    /// <summary>
    /// The seventeen attributes go out in parameter order, with each contacted count placed right
    /// after its executed count for punches, kicks and weapon swings. A provider that keeps only
    /// the first ten, as the Android Flurry provider does, ends this list at strikesReceived.
    /// </summary>
    public TutorialFloorCompletedAnalyticsEvent (AnalyticsAttributes.SessionID sessionID, 
        AnalyticsAttributes.FloorId floorId,
        AnalyticsAttributes.NumPunchesExecuted numPunches,
        AnalyticsAttributes.NumPunchesContacted numPunchesContacted,
        AnalyticsAttributes.NumKicksExecuted numKicks, 
        AnalyticsAttributes.NumKicksContacted numKicksContacted,
        AnalyticsAttributes.NumWeaponSwings weaponSwings, 
        AnalyticsAttributes.NumWeaponsContacted weaponHits,
        AnalyticsAttributes.NumCombosExecuted numCombos, 
        AnalyticsAttributes.StrikesReceived strikesReceived, 
        AnalyticsAttributes.NumEnemyStrikesMissed numEnemyStrikesMissed,
        AnalyticsAttributes.SuccessfulEvades numEvades, 
        AnalyticsAttributes.FloorReplayCount floorReplayCount, 
        AnalyticsAttributes.TimeTaken timeTaken, 
        AnalyticsAttributes.CumulativeGameTime cumulativeGameTime, 
        AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
        AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime) : base (EventName, new IAnalyticsEventAttribute[] { 
            sessionID, 
            floorId, 
            numPunches, 
            numPunchesContacted, 
            numKicks,
            numKicksContacted, 
            weaponSwings,
            weaponHits, 
            numCombos, 
            strikesReceived, 
            numEnemyStrikesMissed, 
            numEvades, 
            floorReplayCount, 
            timeTaken, 
            cumulativeGameTime, 
            cumulativeMissionTime,
            cumulativeEndlessModeTime
        })
    {
    }

    /// <summary>
    /// Uses the provider's general SubmitEvent path, where a provider such as the Android Flurry
    /// one can filter the event by Tier.
    /// </summary>
    public override void Submit (IAnalyticsSolutionProvider provider)
    {
       	provider.SubmitEvent (this);
    }
		
}
