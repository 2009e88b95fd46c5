/// <summary>
/// Reports tutorial floor progress as "Tutorial.Floor_Progress". The list holds the session, the
/// floor-entered count and floor id, then punch hits, then seven kick-hit counts split by kind and
/// direction (normal E/NE/SE, floor E/NE, aerial E/SE), and finally jumps, crouches, combos,
/// smart-bomb uses and weapon hits. All seven kick counts share the NumKicksContacted type, so the
/// compiler cannot catch two of them swapped at the call site. Submit uses the provider's general
/// SubmitEvent path.
/// </summary>
public class TutorialFloorProgressAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Tutorial.Floor_Progress";
	
    public TutorialFloorProgressAnalyticsEvent (AnalyticsAttributes.SessionID sessionID, 
        AnalyticsAttributes.FloorEnteredCount numFloorEntered, 
        AnalyticsAttributes.FloorId floorId,
        AnalyticsAttributes.NumPunchesContacted numPunches, 
        AnalyticsAttributes.NumKicksContacted numNormalEKicks, 
        AnalyticsAttributes.NumKicksContacted numNormalNEKicks,
        AnalyticsAttributes.NumKicksContacted numNormalSEKicks, 
        AnalyticsAttributes.NumKicksContacted numFloorEKicks,
        AnalyticsAttributes.NumKicksContacted numFloorNEKicks, 
        AnalyticsAttributes.NumKicksContacted numAerialEKicks,
        AnalyticsAttributes.NumKicksContacted numAerialSEKicks, 
        AnalyticsAttributes.NumJumps numJumps,
        AnalyticsAttributes.NumCrouches numCrouches, 
        AnalyticsAttributes.NumCombosExecuted numCombos, 
        AnalyticsAttributes.NumSmartBombUsed numSmartBomb, 
        AnalyticsAttributes.NumWeaponsContacted weaponHits) : base (EventName, new IAnalyticsEventAttribute[] { 
            sessionID, 
            numFloorEntered, 
            floorId, 
            numPunches, 
            numNormalEKicks, 
            numNormalNEKicks,
            numNormalSEKicks, 
            numFloorEKicks, 
            numFloorNEKicks,
            numAerialEKicks,
            numAerialSEKicks,
            numJumps,
            numCrouches, 
            numCombos, 
            numSmartBomb, 
            weaponHits
        })
    {
    }

    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
}
