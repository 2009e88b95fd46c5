// The scenes of the build, in the build's order, as the game finds them: each builder creates the
// objects a scene holds (names, tags, components and the field values the inspector would have
// set), and the part of each PlayMaker graph that the scene's data would run. No art. This file
// holds the boot chain and the registration; the menus are in Scenes.Menus.cs, the levels in
// Scenes.Levels.cs, and each area's additions in its own file.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public const string First = "Startup";

		public static void Register()
		{
			Engine.AddTags("Enemy", "PersistentParent", "OutroCinematic", "IntroCinematic", "AudioPanel");
			Engine.RegisterScene(First, Startup);
			Engine.RegisterScene("TermsAndConditions", TermsAndConditions);
			Engine.RegisterScene("TitleScreen", TitleScreen);
			RegisterMenus();
			RegisterLevels();
		}

		// What each area adds to the shared scenes, in its own file: the fight (Scenes.Fight.cs),
		// the online services (Scenes.Online.cs), the meta game (Scenes.Meta.cs).
		static partial void AddOnlineObjects();
		static partial void AddMetaObjects();
		static partial void AddMainMenuOnline(GameObject root);
		static partial void AddMainMenuMeta(GameObject root);
		static partial void AddMapOnline(GameObject root);
		static partial void AddFloorFight(GameObject root);
		static partial void AddFloorMeta(GameObject root);
		// The floor HUD's parts (Scenes.Levels.cs builds the HUD): stars, objectives and pause
		// (Scenes.HudObjectives.cs), the fight's figures (Scenes.HudCombat.cs), friends (Scenes.Online.cs).
		static partial void AddFloorHudObjectives(GameObject hud, GameObject panel, PlayMakerFSM fsm);
		static partial void AddFloorHudCombat(GameObject hud, GameObject panel, PlayMakerFSM fsm);
		static partial void AddFloorHudOnline(GameObject hud, GameObject panel, PlayMakerFSM fsm);

		// A prefab from src/Resources/Prefabs placed in the scene: it keeps the prefab's name, as
		// Unity's scene instances do.
		static GameObject Place(string prefab)
		{
			GameObject asset = (GameObject)Resources.Load("Prefabs/" + prefab);
			GameObject placed = (GameObject)Object.Instantiate(asset);
			placed.name = asset.name;
			return placed;
		}

		// The first scene: the persistent managers, the shop catalogue, the player's profile, the
		// menu bridge, the map data, in-game messaging, and the expansion file check.
		static void Startup()
		{
			Place("Managers");
			Place("MenuBridge");
			Place("CustomisationCentralStandalone");
			Place("CustomisationPlayer");
			Place("CustomisationMapData");
			Place("InGameMessaging");
			new GameObject("SingletonBehaviourManager").AddComponent<SingletonBehaviourManager>();
			new GameObject("DownloadObb").AddComponent<DownloadObb>();
			AddOnlineObjects();
			AddMetaObjects();
		}

		static void TermsAndConditions()
		{
			GameObject terms = new GameObject("TermsSDK_Bridge");
			PlayMakerFSM fsm = terms.AddComponent<PlayMakerFSM>();
			fsm.On("LoadSplashScreen", () => Application.LoadLevel("TitleScreen"));
			terms.AddComponent<TermsSDK_BridgeTrigger>().fsm = fsm;
		}

		// The title: pressing it loads the main menu.
		static void TitleScreen()
		{
			new GameObject("Button_Start").AddComponent<FrontendLoadLevelOnClick>().levelName = "MainMenu";
		}
	}
}
