/*
 * Passes while the local player's rank from FriendTrackerProxy is strictly below rankRequirement;
 * an equal rank fails.
 */
using UnityEngine;

public class IGM_HasNotReachedEndlessRank : IGMConditionEvent
{
	public int rankRequirement;


	public override bool Evaluate (GameObject owner)
	{
		int currentRank = SingletonBehaviour<FriendTrackerProxy>.Instance.LocalPlayerRank;
		return currentRank < rankRequirement;
	}
}
