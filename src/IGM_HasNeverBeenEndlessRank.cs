/*
 * Passes only while the persistent player's highest endless rank is strictly below
 * rankRequirement.
 */
using UnityEngine;

public class IGM_HasNeverBeenEndlessRank : IGMConditionEvent
{
	public int rankRequirement;


	public override bool Evaluate (GameObject owner)
	{
		var customisationPlayer = CustomisationPlayer.GetPersistentInstance();

		return rankRequirement > customisationPlayer.HighestEndlessRank;
	}
}
