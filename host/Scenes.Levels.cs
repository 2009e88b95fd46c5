// The level scenes (see Scenes.cs): the loading map, the towers and their floors, as GameParams
// names them.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterLevels()
		{
			Engine.RegisterScene("LoadingMap", LoadingMap);
			Engine.RegisterScene("Tower1", Tower);
			Engine.RegisterScene("Tower1_Floor1", Tower1_Floor1);
			Engine.RegisterScene("Tower1_Floor2", Tower1_Floor2);
		}

		// Shown between a menu and a tower, and between a floor and the menu; LevelManager drives it.
		static void LoadingMap()
		{
		}

		// A tower scene: LevelManager loads the character and weapon assets here, then the floor.
		static void Tower()
		{
		}

		static void Tower1_Floor1()
		{
			Floor("Levels/Tower1_Floor1");
		}

		static void Tower1_Floor2()
		{
			Floor("Levels/Tower1_Floor2");
		}

		// A floor: its flows (a LevelParameters asset in src/Resources/Levels), the two sides of the
		// level, the player's start and the spawner that brings the player and the camera in.
		static void Floor(string levelParameters)
		{
			new GameObject("LevelParameters").AddComponent<LevelParametersHolder>().levelParam = Resources.Load<LevelParameters>(levelParameters);
			new GameObject("PossiblePlayerStart_Left").AddComponent<PossiblePlayerStart>().transform.position = new Vector3(-10f, 0f, 0f);
			new GameObject("PossiblePlayerStart_Right").AddComponent<PossiblePlayerStart>().transform.position = new Vector3(10f, 0f, 0f);
			new GameObject("PlayerStart").AddComponent<PlayerStart>().transform.position = new Vector3(-8f, 0f, 0f);
			new GameObject("LevelObjectSpawner").AddComponent<LevelObjectSpawner>().OtherPrefabs = new GameObject[0];
			GameObject root = new GameObject("Level");
			AddFloorFight(root);
			AddFloorMeta(root);
		}
	}
}
