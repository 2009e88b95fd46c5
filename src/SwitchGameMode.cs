/*
 * Two private methods set the LevelManager singleton's CurrentGameMode to Story or to Arcade.
 */
using UnityEngine;

public class SwitchGameMode : MonoBehaviour
{
	private void SwitchToStoryMode()
	{
		SingletonBehaviour<LevelManager>.Instance.CurrentGameMode = Mode.Story;
	}

	private void SwitchToArcadeMode()
	{
		SingletonBehaviour<LevelManager>.Instance.CurrentGameMode = Mode.Arcade;
	}
}
