using UnityEngine;

/// <summary>
/// Attach this script to a UIButton to have it trigger the reload of the level just played
/// This still goes through FrontendLoadLatestLevel
/// 
/// This script is expecially for the retry button after failing a fight.
/// 
/// </summary>
[AddComponentMenu("Frontend/Restart Level")]
public class FrontendRestartLevel : FrontendLoadLatestLevel
{
	/// <summary>
	/// Reloads the level just played instead of the latest level the base class would load.
	/// </summary>
	protected override void LoadLevel()
	{
		SingletonBehaviour<LevelManager>.Instance.LoadLevelJustPlayed();
	}
}
