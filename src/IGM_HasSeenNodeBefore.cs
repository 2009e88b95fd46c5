/*
 * Passes if the owner's IGMSaveData records an earlier visit to nodeIdentifier; a null owner
 * fails.
 */
using UnityEngine;


public class IGM_HasSeenNodeBefore : IGMConditionEvent
{
	public string nodeIdentifier;

	public override bool Evaluate (GameObject owner)
	{
		if (owner != null) {
			IGMSaveData igmState = owner.GetComponent<IGMSaveData>();
			return igmState.HasIGMNodeBeenVisitedBefore(nodeIdentifier);
		}
		return false;
	}
}
