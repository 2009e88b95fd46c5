/* Used in AB test "first_game_experiment" (created on June 26 2013) to promote endless mode:
 * 
 * Called when the player presses on the "OK" button in the last prompt chain. This action
 * applies the optional stamina discount and loads the endless mode level.
 * 
 * */
 public class IGM_PromptEndlessModeFromMap : IGMActionEvent
{
	public int StaminaDiscount;
	/// <summary>
	/// Same as IGM_PromptEndlessMode, but without updating the Swrve IDs first.
	/// </summary>
	public override bool Execute()
	{
		// Only a positive discount reaches StaminaBridge.
		if (StaminaDiscount > 0) {
			SingletonBehaviour<StaminaBridge>.Instance.ApplyStaminaDiscount (StaminaDiscount);
		}
		
		SingletonBehaviour<LevelManager>.Instance.LoadLevel(0, 0, 0, true);
		return true;
	}
}
