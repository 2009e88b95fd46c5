/*
 * On click, passes the fail panel to the stamina bridge, runs the stamina check and arms the delay
 * of each success or failure action. Update polls both lists every frame and triggers any action
 * whose delay has fired.
 */
using UnityEngine;

public class FrontendStaminaConditionAction : MonoBehaviour 
{
	public UIPanel staminaFailPanel;
	public NeededAction[] onSuccess = new NeededAction[] {};
	public NeededAction[] onFailure = new NeededAction[] {};
	
	private void OnClick() 
	{
        if(enabled)
		{
		    if(staminaFailPanel != null && SingletonBehaviour<StaminaBridge>.Instance != null)
		    {
                SingletonBehaviour<StaminaBridge>.Instance.SetStaminaFailPanel(staminaFailPanel);
		    }

            CustomisationPlayer persistent = CustomisationPlayer.GetPersistentInstance();
            // Unlike FrontendStaminaChecker, this passes the last visited tower level's IsEndless
            // to HasEnoughStamina rather than an Arcade test.
            bool successSituation = (SingletonBehaviour<StaminaBridge>.Instance == null || 
                SingletonBehaviour<StaminaBridge>.Instance.HasEnoughStamina( SingletonBehaviour<LevelManager>.Instance.LastTowerVisitedLevel.IsEndless )
                || !persistent.HasCompletedFirstTwentyMinutes && !( SingletonBehaviour<LevelManager>.Instance.CurrentGameMode == Mode.Arcade ) );

            if(successSituation)
			{
				foreach(NeededAction currAction in onSuccess)
				{
					currAction.delay.Set();
				}
			}
			else
			{
				foreach(NeededAction currAction in onFailure)
				{
					currAction.delay.Set();				
				}
			}
		}
	}

	/// <summary>
	/// Both lists are polled, so actions armed by an earlier click still fire on time.
	/// </summary>
	private void Update()
	{
		foreach(NeededAction currAction in onSuccess)
		{
			if(currAction.delay.IsTriggered())
			{
				currAction.Trigger();
			}
		}
		
		foreach(NeededAction currAction in onFailure)
		{
			if(currAction.delay.IsTriggered())
			{
				currAction.Trigger();
			}
		}
	}
	
}
