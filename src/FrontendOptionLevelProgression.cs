/*
 * On click, applies the first set flag, checked in the order unlock, reset, three stars. It loads
 * the saved level progression, changes it, then saves it so the change persists. With no flag set,
 * a click does nothing.
 */
using UnityEngine;

public class FrontendOptionLevelProgression : MonoBehaviour
{
	public bool UnlockAllLevels = false;
	public bool ResetAllLevels = false;
	public bool ThreeStarAllLevels = false;

	private void OnClick()
	{
		if(UnlockAllLevels)
		{
			SaveData.Instance.LoadLevelProgression();
			LevelProgressionData.Instance.UnlockAllLevels();
			SaveData.Instance.SaveLevelProgression();
		}
		else if(ResetAllLevels)
		{
			SaveData.Instance.LoadLevelProgression();
			LevelProgressionData.Instance.ResetAllLevels();
			SaveData.Instance.SaveLevelProgression();
		}
		else if(ThreeStarAllLevels)
		{
			SaveData.Instance.LoadLevelProgression();
			LevelProgressionData.Instance.UnlockAllLevelsThreeStars();
			SaveData.Instance.SaveLevelProgression();
		}
	}
}
