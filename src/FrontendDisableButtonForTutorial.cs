/*
 * At Start, disables this object's UIButton while the player has not finished the first twenty
 * minutes. This applies only when the just-played level is not endless and is in district 0 tower
 * 0, or is floor 0 of district 0 tower 1.
 */
using UnityEngine;

public class FrontendDisableButtonForTutorial : MonoBehaviour
{
	void Start () {
		
		CurrentLevelData myLevel = SingletonBehaviour<LevelManager>.Instance.justPlayedLevel;
		CustomisationPlayer persistantPlayer = CustomisationPlayer.GetPersistentInstance ();
		if (!persistantPlayer.HasCompletedFirstTwentyMinutes && !myLevel.IsEndless)
		{
			if ((myLevel.DistrictIndex == 0 && myLevel.TowerIndex == 0) ||
			    (myLevel.DistrictIndex == 0 && myLevel.TowerIndex == 1 && myLevel.FloorIndex == 0))
			{	
				UIButton button = GetComponent<UIButton>();
				button.isEnabled = false;
			}
		}
	}
}
