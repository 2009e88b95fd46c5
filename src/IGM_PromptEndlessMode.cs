/* Used in AB test "first_game_experiment" (created on June 26 2013) to promote endless mode:
 * 
 * Called when the player presses on the "OK" button in the last prompt chain. This action
 * applies the optional stamina discount and loads the endless mode level.
 * 
 * */
 public class IGM_PromptEndlessMode : IGMActionEvent
 {
	public int StaminaDiscount;
 	public override bool Execute()
	{
		// The Swrve IDs are updated before the discount and the level load.
		AnalyticsSubmitter.UpdateItemSwrveIDs();
		AnalyticsSubmitter.UpdatePerkSwrveIDs();
		AnalyticsSubmitter.UpdateDojoSwrveIDs();
		
		// Zero or negative values skip the discount.
		if (StaminaDiscount > 0) {
			SingletonBehaviour<StaminaBridge>.Instance.ApplyStaminaDiscount (StaminaDiscount);
		}

		// Always returns true, whatever the load does.
		SingletonBehaviour<LevelManager>.Instance.LoadLevel(0, 0, 0, true);
		return true;
	}
}
