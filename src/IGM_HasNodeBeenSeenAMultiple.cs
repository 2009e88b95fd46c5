/*
 * Passes when the owner's IGMSaveData reports that the node's visit count is a multiple of
 * multiple.
 */
using UnityEngine;


public class IGM_HasNodeBeenSeenAMultiple : IGMConditionEvent
{
	public string nodeIdentifier;
	public int multiple;

	public override bool Evaluate (GameObject owner)
	{
		if (owner != null) {
			IGMSaveData igmState = owner.GetComponent<IGMSaveData>();
			return igmState.IsNumberOfNodeVisitsAMultiple(nodeIdentifier, multiple);
		}
		// Without an owner, the condition fails.
		return false;
	}
}
