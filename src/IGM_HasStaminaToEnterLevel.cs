/*
 * Checks whether current stamina covers the cost of entering a level of levelType.
 */
using UnityEngine;

public class IGM_HasStaminaToEnterLevel : IGMConditionEvent {
	
	public LevelType levelType;
	
	public override bool Evaluate(GameObject owner)
	{
		var staminaBridge = SingletonBehaviour<StaminaBridge>.Instance;
		var staminaReduction = staminaBridge.NormalStaminaReduction;
		
		// Endless levels use their own cost, and every other type uses the normal cost.
		if (levelType == LevelType.Endless) {
			staminaReduction = staminaBridge.EndlessStaminaReduction;
		}

		// Stamina exactly equal to the cost still passes.
		return staminaBridge.CurrentStamina >= staminaReduction;
	}
}
