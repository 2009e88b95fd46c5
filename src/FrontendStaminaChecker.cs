/*
 * Reports whether the player can play. The answer is true with no stamina bridge, true when the
 * bridge says there is enough stamina for the current mode (passing whether that mode is Arcade),
 * and true for a player in the first twenty minutes outside Arcade.
 */
using UnityEngine;

public class FrontendStaminaChecker : MonoBehaviour 
{
    public bool HasEnoughStamina
    {
        get
        {
            CustomisationPlayer persistent = CustomisationPlayer.GetPersistentInstance();
            // && binds tighter than ||, so the first-twenty-minutes test and the non-Arcade test
            // form one alternative.
            return 
            (
                SingletonBehaviour<StaminaBridge>.Instance == null ||
                SingletonBehaviour<StaminaBridge>.Instance.HasEnoughStamina( ( SingletonBehaviour<LevelManager>.Instance.CurrentGameMode == Mode.Arcade ) ) 
                || !persistent.HasCompletedFirstTwentyMinutes && !( SingletonBehaviour<LevelManager>.Instance.CurrentGameMode == Mode.Arcade ) 
            );
        }
    }
}
