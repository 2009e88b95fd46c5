// The level scenes (see Scenes.cs): the loading map, the towers and their floors as GameParams
// names them, endless mode (its tower, its floor and the scenery scenes that floor loads), and the
// arcade menu that endless runs return to. A floor holds its flows (src/Resources/Levels), its
// sides and start, the spawner that brings the player in, the intro and outro cinematics, and the
// in-level HUD with the parts of its PlayMaker graph that the level's code drives.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static readonly string[] SceneryScenes = { "Endless_Scenery1", "Endless_Scenery2" };

		static void RegisterLevels()
		{
			Engine.AddTags("SectionCinematic");
			Engine.RegisterScene("LoadingMap", LoadingMap);
			Engine.RegisterScene("ArcadeMode", ArcadeMode);
			GameParameters game = Resources.Load<GameParameters>("GameParams");
			foreach (TowerParameters tower in game.AllTowers)
			{
				RegisterTower(tower, Floor);
			}
			foreach (TowerParameters tower in game.EndlessDistrict.TowerWithinDistrict)
			{
				RegisterTower(tower, EndlessFloor);
			}
			foreach (string scenery in SceneryScenes)
			{
				string name = scenery;
				Engine.RegisterScene(name, () => Scenery(name));
			}
		}

		static void RegisterTower(TowerParameters tower, Action<string> floor)
		{
			Engine.RegisterScene(tower.TowerName.Replace(" ", string.Empty), Tower);
			foreach (FloorData floors in tower.FloorData)
			{
				foreach (string scene in floors.GeneratedFloorScenes)
				{
					string name = scene;
					Engine.RegisterScene(name, () => floor(name));
				}
			}
		}

		// Shown between a menu and a tower, and between a floor and the menu; LevelManager drives it.
		// Its camera frees the assets left unused when the scene goes; a loading tip shows once the
		// scene is up.
		static void LoadingMap()
		{
			GameObject camera = new GameObject("Camera_Loading");
			camera.AddComponent<Camera>();
			camera.AddComponent<LoadUIUnloadResources>();
			GameObject panel = new GameObject("Panel_Loading");
			GameObject tip = LevelChild(panel, "Panel_LoadingTip");
			tip.AddComponent<LevelShownOnScreen>();
			NeededAction showTip = new NeededAction();
			showTip.action = NeededAction.What.Enable;
			showTip.delay.time = 0f;
			showTip.target = tip;
			panel.AddComponent<FrontendLoadedLevelTrigger>().actions = new NeededAction[] { showTip };
			tip.SetActive(false);
		}

		// A tower scene: LevelManager loads the character and weapon assets here, then the floor.
		static void Tower()
		{
		}

		// A campaign floor. The level's edges are its two possible starts, and the first section's
		// enemy spawn points go when that section ends. The floor's music plays its intro, then
		// loops; the intro cinematic plays before the first flow, and the outro, after the last
		// wave, brings the game back to full speed, fades the music out and completes the level.
		// The section shot plays when a section's cutscene triggers it.
		static void Floor(string scene)
		{
			LevelBasics(scene);
			new GameObject("PossiblePlayerStart_Left").AddComponent<PossiblePlayerStart>().transform.position = new Vector3(-10f, 0f, 0f);
			new GameObject("PossiblePlayerStart_Right").AddComponent<PossiblePlayerStart>().transform.position = new Vector3(10f, 0f, 0f);
			foreach (float x in new[] { -12f, 12f })
			{
				GameObject spawnPoint = new GameObject(x < 0f ? "EnemySpawnPoint_Left" : "EnemySpawnPoint_Right");
				spawnPoint.AddComponent<EnemySpawnPoint>();
				spawnPoint.AddComponent<DestroyOnWaveChange>();
				spawnPoint.transform.position = new Vector3(x, 0f, 0f);
			}
			GameObject music = new GameObject("LevelMusic");
			music.AddComponent<AudioSource>();
			SequentialAudio sequence = music.AddComponent<SequentialAudio>();
			sequence.SequentialClips = new AudioClip[] { Resources.Load<AudioClip>("Data/Level/FloorMusicIntro"), Resources.Load<AudioClip>("Data/Level/FloorMusicLoop") };
			sequence.LoopFinalClip = true;
			sequence.FadeOutTime = 1f;
			sequence.FadeOutCurve = new AnimationCurve();
			sequence.FadeOutCurve.keys = new Keyframe[] { new Keyframe { time = 0f, value = 1f }, new Keyframe { time = 1f, value = 0f } };
			ActionFinishSequentialAudio fadeMusic = ScriptableObject.CreateInstance<ActionFinishSequentialAudio>();
			fadeMusic.AudioToFinish = sequence;
			FloorCinematic("IntroCinematic", 2f);
			FloorCinematic("OutroCinematic", 2f, Scheduled(0f, ScriptableObject.CreateInstance<ActionToggleSlomo>()), Scheduled(0f, fadeMusic),
				Scheduled(1.5f, ScriptableObject.CreateInstance<ActionLevelComplete>()));
			FloorCinematic("SectionCinematic", 1.5f);
			FloorHud();
			GameObject root = new GameObject("Level");
			AddFloorFight(root);
			AddFloorMeta(root);
		}

		// The endless floor: the bootstrapper lays the street out of the scenery scenes that its
		// monitor loads, a new one every two waves. The sides are fixed by the endless policy.
		static void EndlessFloor(string scene)
		{
			LevelBasics(scene);
			GameObject endless = new GameObject("EndlessBootstrapper");
			EndlessSceneryMonitor monitor = endless.AddComponent<EndlessSceneryMonitor>();
			monitor.sceneryScenes = new List<string>(SceneryScenes);
			monitor.changeAfterWaves = 2;
			EndlessBootstrapper bootstrapper = endless.AddComponent<EndlessBootstrapper>();
			bootstrapper.sceneryMonitor = monitor;
			bootstrapper.flowParameters = Resources.Load<FlowEndlessRunnerParameters>("Levels/EndlessRunner");
			bootstrapper.waveIndex = Resources.Load<HUDNumber>("Data/HUD/WaveIndex");
			FloorCinematic("IntroCinematic", 2f);
			FloorHud();
			GameObject root = new GameObject("Level");
			AddFloorFight(root);
			AddFloorMeta(root);
		}

		// What every level scene holds: its flows, the player's start, and the spawner that brings
		// the player and the gameplay camera in.
		static void LevelBasics(string scene)
		{
			new GameObject("LevelParameters").AddComponent<LevelParametersHolder>().levelParam = Resources.Load<LevelParameters>("Levels/" + scene);
			new GameObject("PlayerStart").AddComponent<PlayerStart>().transform.position = Vector3.zero;
			LevelObjectSpawner spawner = new GameObject("LevelObjectSpawner").AddComponent<LevelObjectSpawner>();
			spawner.playerPrefab = Resources.Load<GameObject>("Prefabs/Player");
			spawner.CameraPrefab = Resources.Load<GameObject>("Prefabs/GameplayCamera");
			spawner.CameraParameters = Resources.Load<CameraTransformBaseParameters>("Combat/Camera/GameplayCamera");
			spawner.OtherPrefabs = new GameObject[0];
		}

		// A cinematic shot, off until the level turns it on: one track that plays a clip of the
		// given length on the shot's camera, and the actions the shot runs.
		static void FloorCinematic(string tag, float length, params ScheduledGameObjectAction[] actions)
		{
			GameObject cinematic = new GameObject(tag);
			cinematic.tag = tag;
			GameObject camera = LevelChild(cinematic, tag + "Camera");
			camera.AddComponent<Animation>();
			PlayCinematicShot shot = cinematic.AddComponent<PlayCinematicShot>();
			shot.CinematicTag = Resources.Load<CharacterTag>("Data/CinematicTag");
			CinematicShot pan = new CinematicShot();
			pan.anim = new AnimationClip();
			pan.anim.name = tag + "Pan";
			pan.anim.length = length;
			CinematicTrack track = new CinematicTrack();
			track.affectedObject = camera;
			track.cinematicShots = new CinematicShot[] { pan };
			shot.cinematicTracks = new CinematicTrack[] { track };
			shot.Actions = actions;
			shot.enabled = false;
		}

		static ScheduledGameObjectAction Scheduled(float time, ScriptableObject action)
		{
			ScheduledGameObjectAction scheduled = new ScheduledGameObjectAction();
			scheduled.Time = time;
			scheduled.Action = action;
			return scheduled;
		}

		// The in-level HUD, named as the clone of the spawned HUD prefab is, since its scripts look
		// it up by that name: score, timer, wave title, pause button and menu, the next-section
		// button, the revive panel, and the fail objects that end the level.
		static void FloorHud()
		{
			GameObject hud = new GameObject("UI Root(Clone)");
			PlayMakerFSM fsm = hud.AddComponent<PlayMakerFSM>();
			HUDUpdates updates = hud.AddComponent<HUDUpdates>();
			updates.fsm = fsm;
			hud.AddComponent<HUDPrefabSpawner>().menuBarRootPrefab = Resources.Load<GameObject>("Prefabs/Level/HUDMenuBar");
			hud.AddComponent<HUDServiceLocator>();
			GameObject hudCamera = LevelChild(hud, "Camera_HUD");
			hudCamera.AddComponent<Camera>().orthographic = true;

			GameObject panel = LevelChild(hud, "Panel_HUD");
			updates.hudPanel = panel;
			updates.ScoreLabel = LevelChild(panel, "Label_Score").AddComponent<UILabel>();
			updates.ScoreLabel.gameObject.AddComponent<LevelShownOnScreen>();
			updates.TimeObject = LevelChild(panel, "Timer");
			updates.TimeLbl = LevelChild(updates.TimeObject, "Label_Time").AddComponent<UILabel>();
			updates.TimeLbl.gameObject.AddComponent<LevelShownOnScreen>();
			HUDWaveTitle waveTitle = LevelChild(panel, "WaveTitle").AddComponent<HUDWaveTitle>();
			waveTitle.waveObject = LevelChild(waveTitle.gameObject, "Label_Wave");
			UILabel waveLabel = waveTitle.waveObject.AddComponent<UILabel>();
			waveTitle.waveObject.AddComponent<LevelShownOnScreen>();
			waveTitle.waveNumber = Resources.Load<HUDNumber>("Data/HUD/WaveIndex");
			waveTitle.waveMax = Resources.Load<HUDNumber>("Data/HUD/WaveMax");
			waveTitle.fsm = fsm;
			GameObject nextSection = LevelChild(panel, "Button_NextSection");
			nextSection.AddComponent<ProgressToNextSection>().fsm = fsm;
			updates.NextSectionButton = nextSection;
			// The screen fades to black as the player moves on; the fade is off until the HUD turns
			// it on, on the floors named here. The button hides itself at once, so the fade's end
			// never comes: the section cinematics that follow hand input and time back.
			FrontendCameraFade fade = nextSection.AddComponent<FrontendCameraFade>();
			fade.fadeTime = 0.5f;
			fade.enabled = false;
			SceneBasedComponentEnabler.SceneComponentData fadeScene = new SceneBasedComponentEnabler.SceneComponentData();
			fadeScene.SceneName = "Tower2_Floor1";
			fadeScene.ComponentToEnable = fade;
			hud.AddComponent<SceneBasedComponentEnabler>().SceneData = new SceneBasedComponentEnabler.SceneComponentData[] { fadeScene };
			// The results of the section just cleared, refreshed when the player is sent on.
			GameObject results = LevelChild(panel, "Panel_WaveResults");
			waveResultsNode resultsNode = results.AddComponent<waveResultsNode>();
			resultsNode.m_timeElapsedLbl = HudResultLabel(results, "Label_TimeElapsed");
			resultsNode.m_timeRemainingLbl = HudResultLabel(results, "Label_TimeRemaining");
			resultsNode.m_maxHitsLbl = HudResultLabel(results, "Label_MaxHits");
			resultsNode.m_maxMultiplierLbl = HudResultLabel(results, "Label_MaxMultiplier");
			updates.m_waveResults = results;

			// The pause menu: the pause button opens it at once, resume closes it just after the
			// game resumes (the two buttons' Pause share one toggle), and quit leaves the level for
			// the menu.
			GameObject pauseMenu = LevelChild(hud, "Panel_PauseMenu");
			pauseMenu.AddComponent<LevelShownOnScreen>();
			HUDPauseMenu pauseLabels = pauseMenu.AddComponent<HUDPauseMenu>();
			pauseLabels.TowerNameLabel = LevelChild(pauseMenu, "Label_Tower").AddComponent<UILabel>();
			pauseLabels.FloorNameLabel = LevelChild(pauseMenu, "Label_Floor").AddComponent<UILabel>();
			GameObject pause = LevelChild(panel, "Button_Pause");
			pause.AddComponent<Pause>();
			HudEnabler(pause, pauseMenu, FrontendArbitaryEnabler.Action.Enable, 0f);
			updates.pauseButton = pause;
			GameObject resume = LevelChild(pauseMenu, "Button_Resume");
			resume.AddComponent<Pause>();
			HudEnabler(resume, pauseMenu, FrontendArbitaryEnabler.Action.Disable, 0.1f);
			GameObject quit = LevelChild(pauseMenu, "Button_Quit");
			quit.AddComponent<FrontendExitLevel>().UnpauseGame = true;
			quit.AddComponent<FrontendReturnToCharacterScreen>();

			// The revive panel, shown two seconds after the player dies.
			GameObject revive = LevelChild(hud, "Panel_Revive");
			revive.AddComponent<LevelShownOnScreen>();
			HUDRevivePanel revivePanel = revive.AddComponent<HUDRevivePanel>();
			revivePanel.fsm = fsm;
			revivePanel.panelTimeout = 10f;
			revivePanel.priceLabel = HudResultLabel(revive, "Label_Price").GetComponent<UILabel>();
			revivePanel.currentGoldLabel = HudResultLabel(revive, "Label_Gold").GetComponent<UILabel>();
			revivePanel.timeRemainingLabel = HudResultLabel(revive, "Label_TimeRemaining").GetComponent<UILabel>();
			revivePanel.YesButton = HudReviveButton(revive, "Button_ReviveYes", HUDReviveDialogueButton.AcceptStatus.Yes, fsm);
			revivePanel.NoButton = HudReviveButton(revive, "Button_ReviveNo", HUDReviveDialogueButton.AcceptStatus.No, fsm);
			revive.AddComponent<HUDRevive>().revivePanel = revivePanel;
			updates.AttemptReviveObject = revive;

			// What ends a failed level, once its message has shown.
			updates.FailTimeOutObject = HudFailObject(hud, "FailTimeOut", ScriptableObject.CreateInstance<ActionLevelFailTimeOut>());
			updates.FailDiedObject = HudFailObject(hud, "FailDied", ScriptableObject.CreateInstance<ActionLevelFailDied>());

			// The HUD fades out for cinematics, and the game cannot be paused then.
			fsm.On("OnCinematicModeActivate", () => pause.SetActive(false));
			fsm.On("OnCinematicModeDeactivate", () => pause.SetActive(true));
			// The wave title: the wave of the floor's waves, or in endless the wave reached and
			// whether it beats the best wave saved.
			fsm.On("FSM_Event_Update_Wave", () =>
			{
				if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
				{
					waveLabel.text = "WAVE " + waveTitle.waveNumber.IntValue + (waveTitle.reference_IsNewRecord ? " NEW RECORD" : "");
				}
				else
				{
					waveLabel.text = "WAVE " + waveTitle.waveNumber.IntValue + "/" + waveTitle.waveMax.IntValue;
				}
			});
			// Time running out, or a revive refused, shows its fail object; a revive paid for plays
			// the revive cinematic, which brings the player back and holds the enemies until it
			// ends.
			fsm.On("FailTimeout", () => updates.FailTimeOutObject.SetActive(true));
			fsm.On("TriggerReviveFailed", () =>
			{
				revive.SetActive(false);
				updates.FailDiedObject.SetActive(true);
			});
			fsm.On("TriggerReviveSuccess", () =>
			{
				revive.SetActive(false);
				UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Level/ReviveCinematic"));
			});

			AddFloorHudObjectives(hud, panel, fsm);
			AddFloorHudCombat(hud, panel, fsm);
			AddFloorHudOnline(hud, panel, fsm);
			pauseMenu.SetActive(false);
			nextSection.SetActive(false);
			revive.SetActive(false);
		}

		static GameObject HudResultLabel(GameObject panel, string name)
		{
			GameObject label = LevelChild(panel, name);
			label.AddComponent<UILabel>();
			label.AddComponent<LevelShownOnScreen>();
			return label;
		}

		static GameObject LevelChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		static void HudEnabler(GameObject button, GameObject target, FrontendArbitaryEnabler.Action action, float delay)
		{
			FrontendArbitaryEnabler enabler = button.AddComponent<FrontendArbitaryEnabler>();
			FrontendArbitaryEnabler.EnablableThing thing = new FrontendArbitaryEnabler.EnablableThing();
			thing.stateChanger = target;
			thing.action = action;
			enabler.stateChangers = new FrontendArbitaryEnabler.EnablableThing[] { thing };
			enabler.delay.time = delay;
		}

		static UIButton HudReviveButton(GameObject panel, string name, HUDReviveDialogueButton.AcceptStatus response, PlayMakerFSM fsm)
		{
			GameObject button = LevelChild(panel, name);
			HUDReviveDialogueButton dialogue = button.AddComponent<HUDReviveDialogueButton>();
			dialogue.buttonResponse = response;
			dialogue.fsm = fsm;
			return button.AddComponent<UIButton>();
		}

		static GameObject HudFailObject(GameObject hud, string name, ScriptableObject action)
		{
			GameObject fail = LevelChild(hud, name);
			ScheduledGameObjectAction scheduled = new ScheduledGameObjectAction();
			scheduled.Time = 2f;
			scheduled.Action = action;
			fail.AddComponent<GameObjectActionRunner>().Actions = new ScheduledGameObjectAction[] { scheduled };
			fail.SetActive(false);
			return fail;
		}

		// A scenery scene that the endless floor loads additively: its root, named after the
		// scene, holds three street tiles and a vending machine tile of each type.
		static void Scenery(string scene)
		{
			GameObject root = new GameObject(scene);
			SceneryTileSetContainer container = root.AddComponent<SceneryTileSetContainer>();
			container.sceneryTiles = new List<SceneryTileMeta>();
			for (int i = 1; i <= 3; i++)
			{
				container.sceneryTiles.Add(SceneryTile(root, scene + "_Street" + i, i));
			}
			container.vendingMachineTilesA = new List<SceneryTileMeta> { SceneryVendingTile(root, scene + "_VendingA", 10) };
			container.vendingMachineTilesB = new List<SceneryTileMeta> { SceneryVendingTile(root, scene + "_VendingB", 20) };
		}

		static SceneryTileMeta SceneryTile(GameObject root, string name, int id)
		{
			SceneryTileMeta tile = new SceneryTileMeta();
			tile.geometry = LevelChild(root, name);
			tile.TileID = id;
			return tile;
		}

		static SceneryTileMeta SceneryVendingTile(GameObject root, string name, int id)
		{
			SceneryTileMeta tile = SceneryTile(root, name, id);
			GameObject machine = LevelChild(tile.geometry, "VendingMachine");
			machine.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { new Material((Shader)null), new Material((Shader)null) };
			machine.AddComponent<BoxCollider>();
			machine.AddComponent<PlayMakerFSM>();
			machine.AddComponent<CombatEffects>();
			machine.AddComponent<VendingMachine>().parameters = Resources.Load<VendingMachineParameters>("Data/VendingMachine");
			return tile;
		}

		// The arcade menu, where endless runs start and end: the report card of the last run opens
		// when the menu bridge asks for it, shows the wave reached and awards the run. Two buttons
		// go back to the main menu's character and reward screens.
		static void ArcadeMode()
		{
			GameObject root = new GameObject("UI Root");
			// The arcade menu's graph puts the game in arcade mode as it starts: endless runs take
			// arcade stamina.
			root.AddComponent<SwitchGameMode>();
			root.AddComponent<FsmStartState>().Enter = () => root.SendMessage("SwitchToArcadeMode");
			LevelChild(root, "Button_MainMenuCharacter").AddComponent<FrontendToCharacterScreneLevelTransition>();
			LevelChild(root, "Button_MainMenuRewards").AddComponent<FrontendToRewardSceneLevelTransition>();
			FrontendLoadLevel play = LevelChild(root, "Button_PlayEndless").AddComponent<FrontendLoadLevel>();
			play.SetLevelToLoadData("EndlessTower", 0, LevelType.Endless);
			LevelChild(root, "Button_MainMenu").AddComponent<FrontendLoadLevelOnClick>().levelName = "MainMenu";
			GameObject character = LevelChild(root, "Panel_Character");
			PanelButton(LevelChild(root, "Button_JumpToCharacter"), character);
			GameObject results = LevelChild(root, "Panel_EndlessComplete");
			FrontendEndlessResultsResolver resolver = results.AddComponent<FrontendEndlessResultsResolver>();
			resolver.fsm = results.AddComponent<PlayMakerFSM>();
			UILabel waveReached = LevelChild(results, "Label_WaveReached").AddComponent<UILabel>();
			waveReached.gameObject.AddComponent<LevelShownOnScreen>();
			// An XP bag that levels the player up holds the awards until the player presses on.
			FrontendUnpauseWaitForPlayer carryOn = LevelChild(results, "Button_ContinueRewards").AddComponent<FrontendUnpauseWaitForPlayer>();
			carryOn.resultsResolver = resolver;
			carryOn.delay = new FrontendDelayTrigger();
			results.AddComponent<FsmStartState>().Enter = () =>
			{
				waveReached.text = resolver.reference_WaveReached.ToString();
				resolver.AwardEverything();
			};
			PanelButton(LevelChild(root, "Button_JumpToEndlessComplete"), results);
			character.SetActive(false);
			results.SetActive(false);
		}

		static void PanelButton(GameObject button, GameObject panel)
		{
			button.AddComponent<FrontendPanelEnabling>().panel = panel;
		}
	}

	// What a player sees in a level, written to the log: a label's text each time it changes, and
	// a panel each time it appears.
	public sealed class LevelShownOnScreen : MonoBehaviour
	{
		string logged;

		void OnEnable()
		{
			if (GetComponent<UILabel>() == null)
			{
				Debug.Log("[screen] " + name + " shown");
			}
		}

		void LateUpdate()
		{
			UILabel label = GetComponent<UILabel>();
			if (label != null && label.text != "" && label.text != logged)
			{
				logged = label.text;
				Debug.Log("[screen] " + name + ": " + logged);
			}
		}
	}

	// The start state of an object's PlayMaker graph: what the graph does once the object starts.
	public sealed class FsmStartState : MonoBehaviour
	{
		public Action Enter;

		void Start()
		{
			Enter();
		}
	}
}
