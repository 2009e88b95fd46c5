/*
 * Debug button that on click wipes either the whole persistent game state or only the player's
 * money. The full wipe clears player, messaging, slot machine, challenge, tutorial, achievement
 * and enemy intro data. It also resets level progression, refills stamina to its maximum, resets
 * the star reward total and resets analytics.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Clear Player State")]
public class FrontendDebugClearPlayerStateButton : MonoBehaviour
{
	public enum WhatState
	{
		AllState,
		Money
	}
	
	public WhatState clearState;
	void OnClick()
	{
		if( clearState == WhatState.AllState )
		{
			if(CustomisationPlayer.GetPersistentInstance() != null)
			{
				CustomisationPlayer.GetPersistentInstance().ClearAll();
			}

			if(IGMManager.GetFromInGameMessaging() != null)
			{
				IGMManager.GetFromInGameMessaging().ClearSaveData ();
			}

			SlotMachineSaveLoadHandler.Clear();

			SingletonBehaviour<ChallengeMgr>.Instance.Clear();
			SingletonBehaviour<TutorialManager>.Instance.Clear();
			SingletonBehaviour<AchievementManager>.Instance.Clear();

			// Progression is loaded, reset and then saved, so the reset state is what gets stored.
			SingletonBehaviour<SaveData>.Instance.LoadLevelProgression();
			SingletonBehaviour<LevelProgressionData>.Instance.ResetAllLevels();
			SingletonBehaviour<SaveData>.Instance.SaveLevelProgression();

			// restore all stamina
			SingletonBehaviour<StaminaBridge>.Instance.AddStamina(SingletonBehaviour<StaminaBridge>.Instance.Parameters.MaxStamina);

			FrontendStarRewardMediator myMediator = FrontendStarRewardMediator.GetFromCustomisationCentral();
			if (myMediator != null)
			{
				myMediator.ResetLastStarTotal();
			}

			SingletonBehaviour<EnemyIntroManager>.Instance.Clear();

			// reset analytics back to their default values
			AnalyticsSubmitter.Instance.ResetEverything();
		}
		else if( clearState == WhatState.Money )
		{
			CustomisationPlayer.GetPersistentInstance().ClearMoney();
		}
	}
}
