public class IGM_HasStaminaRemaining : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		//stamina for now
		StaminaBridge staminaBridge = SingletonBehaviour<StaminaBridge>.Instance;
		// True when any stamina is left; zero or less counts as none.
		return staminaBridge.CurrentStamina > 0;
	}
}
