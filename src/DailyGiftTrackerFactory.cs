/*
 * ScriptableObject factory that adds a new DailyGiftTracker to the given GameObject and returns
 * it; the tracker loads its saved state in its own Awake.
 */
using UnityEngine;

public class DailyGiftTrackerFactory : ScriptableObject
{
	public DailyGiftTracker ConstructGiftTracker( GameObject owner )
	{
		DailyGiftTracker gTracker = owner.AddComponent<DailyGiftTracker>();
		
		return gTracker;
	}
}
