// The menu scenes (see Scenes.cs).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// The main menu: the play button starts the latest floor.
		static void MainMenu()
		{
			new GameObject("Button_PlayLatestLevel").AddComponent<FrontendLoadLatestLevel>();
		}
	}
}
