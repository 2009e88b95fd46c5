using UnityEngine;

namespace HELPERS
{
	/// <summary>
	/// Bridge to Game Center's achievements. This build has no Game Center, so each post is only
	/// logged.
	/// </summary>
	public static class GameCenterFightback
	{
		/// <summary>
		/// Reports the achievement, under the game's identifier name, as percent complete.
		/// </summary>
		public static void PostAchievementWithCompletion(string identifierName, string achievementReference, int percentComplete)
		{
			Debug.Log(string.Format("[gamecenter] {0}: achievement {1} at {2}%", identifierName, achievementReference, percentComplete));
		}
	}
}
