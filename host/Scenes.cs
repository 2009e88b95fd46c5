// The scenes of the build, in the build's order, as the game finds them: each builder creates the
// objects a scene holds (names, tags, components and the field values the inspector would have
// set), and the part of each PlayMaker graph that the scene's data would run. No art.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public const string First = "Startup";

		public static void Register()
		{
			Engine.AddTags("Enemy", "PersistentParent", "OutroCinematic", "IntroCinematic", "AudioPanel");
			Engine.RegisterScene(First, Startup);
			Engine.RegisterScene("TermsAndConditions", TermsAndConditions);
			Engine.RegisterScene("TitleScreen", TitleScreen);
		}

		// The first scene: the persistent managers and the expansion file check.
		static void Startup()
		{
			GameObject managers = new GameObject("Managers");
			managers.AddComponent<PersistentLevel>();
			managers.AddComponent<EventDistributor>();
			managers.AddComponent<DebugManager>();
			new GameObject("SingletonBehaviourManager").AddComponent<SingletonBehaviourManager>();
			new GameObject("DownloadObb").AddComponent<DownloadObb>();
		}

		static void TermsAndConditions()
		{
			GameObject terms = new GameObject("TermsSDK_Bridge");
			PlayMakerFSM fsm = terms.AddComponent<PlayMakerFSM>();
			fsm.On("LoadSplashScreen", () => Application.LoadLevel("TitleScreen"));
			terms.AddComponent<TermsSDK_BridgeTrigger>().fsm = fsm;
		}

		static void TitleScreen()
		{
		}
	}
}
