/*
 * Passes only right after a level-up, when the new level divides evenly by multiple.
 */
using UnityEngine;

public class IGM_IsLevelAMultipleOf : IGMConditionEvent
{
	
	public int multiple;
	
	public override bool Evaluate(GameObject owner)
	{
		var customisationPlayer = CustomisationPlayer.GetPersistentInstance();
		// With multiple 5, level 10 passes and 12 fails.
		return customisationPlayer.GetHasJustLeveled() && customisationPlayer.GetCurrentLevel() % multiple == 0;
	}
}
