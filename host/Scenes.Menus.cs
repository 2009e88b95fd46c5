// The menu scenes (see Scenes.cs).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterMenus()
		{
			Engine.RegisterScene("MainMenu", MainMenu);
		}

		// The main menu: the play button starts the latest floor.
		static void MainMenu()
		{
			GameObject root = new GameObject("UI Root");
			new GameObject("Button_PlayLatestLevel").AddComponent<FrontendLoadLatestLevel>();
			AddMainMenuOnline(root);
			AddMainMenuMeta(root);
		}
	}
}
