/*
 * Attaches a new crowns tracker to the given object, whose Awake then loads saved crown data.
 */
using UnityEngine;

public class FriendProgressCrownsTrackerFactory : ScriptableObject 
{
    public FriendProgressCrownsTracker ConstructCrownsTracker(GameObject owner)
    {
        return owner.AddComponent<FriendProgressCrownsTracker>();
    }
}
