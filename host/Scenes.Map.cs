// The map scene (see Scenes.cs): the districts and towers of GameParams as the game's map classes
// hold them, the wireframe tower that shows the picked tower floor by floor, the floor's bounty and
// stars, the play (commit) button with its stamina check and the stamina panel, the back button,
// the endless district, and the recommended gear offered before a floor.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// The map: a FrontendMapDistrictInfo for each district with a FrontendMapTowerInfo for each of
		// its towers, and the endless district with its tower; a wireframe tower for each tower, shown
		// by the wireframe camera with the floor arrows, the floor's labels and star ranking, and the
		// friends on the floor. The world map manager zooms to the latest tower when the map opens;
		// clicking a district or a tower selects it, and the wireframe tower sets the play button's
		// floor. The camera is the map camera of AddMapOnline, given here what the map needs of it.
		static void MapScreen()
		{
			GameParameters game = Resources.Load<GameParameters>("GameParams");
			GameObject root = new GameObject("UI Root");
			GameObject playObject = MenuChild(root, "Button_Play");
			playObject.AddComponent<UIButton>();
			// The play button's loader, which the wireframe towers set to the picked floor and the
			// stamina check presses.
			GameObject loader = MenuChild(playObject, "Loader");
			loader.AddComponent<UIButton>();
			FrontendLoadLevel play = loader.AddComponent<FrontendLoadLevel>();
			play.delay = 0.2f;
			// Its stamina bar (FrontendStaminaLoss) is handed in by the graph's SetProperty
			// (StaminaEffects); the map has none, so committing plays no stamina effect.
			loader.AddComponent<FrontendCommitToLevelButton>();
			MapStaminaCheck(root, playObject, loader);
			FrontendMapSmartBack back = MenuChild(root, "Button_Back").AddComponent<FrontendMapSmartBack>();
			back.timeUntilReturnToMainMenu = 0.2f;
			FrontendMapFallthrough fallthrough = MenuChild(root, "Map_Fallthrough").AddComponent<FrontendMapFallthrough>();
			MenuLabel(MenuChild(root, "TopBar"), "Label_StarCount").gameObject.AddComponent<FrontendStarCount>();
			MapDebugPanel(root);

			// The wireframe towers' graph: when the arrows change the floor (and the camera's graph,
			// when a tower is highlighted) it shows the floor's friends and its recommended gear.
			PlayMakerFSM towerGraph = new GameObject("WireframeGraph").AddComponent<PlayMakerFSM>();
			Action offerGear = MapRecommendedGear(root);

			// The picked tower's panel: its name, the floor, the floor's bounty and stars, the
			// tower's star total, and the arrows that move up and down the floors.
			GameObject info = MenuChild(root, "Panel_TowerInfo");
			UIPanel infoPanel = info.AddComponent<UIPanel>();
			UILabel towerName = MenuChild(info, "Label_TowerName").AddComponent<UILabel>();
			UILabel floorLabel = MenuLabel(info, "Label_Floor");
			MenuLabel(info, "Label_FloorBounty").gameObject.AddComponent<FrontendFloorBountyLabel>();
			UILabel towerStars = MenuLabel(info, "Label_TowerStars");
			FrontendMapStarRanking ranking = MenuChild(info, "StarRanking").AddComponent<FrontendMapStarRanking>();
			UISprite[] stars = new UISprite[5];
			for (int i = 0; i < stars.Length; i++)
			{
				stars[i] = MenuChild(ranking.gameObject, "Star" + (i + 1)).AddComponent<UISprite>();
			}
			ranking.filledStar1 = stars[0];
			ranking.filledStar2 = stars[1];
			ranking.filledStar3 = stars[2];
			ranking.filledStar4 = stars[3];
			ranking.filledStar5 = stars[4];
			FrontendWireframeTowerScroll up = MapFloorArrow(info, "Button_FloorUp", 1);
			FrontendWireframeTowerScroll down = MapFloorArrow(info, "Button_FloorDown", -1);
			info.AddComponent<FrontendWireframeTowerScrollVisibility>().scrollButtons = new[] { up, down };
			MenuChild(info, "Button_BackTo3D").AddComponent<FrontendWireframeTransitionBack3D>();
			UIPanel endlessInfo = MenuChild(root, "Panel_EndlessInfo").AddComponent<UIPanel>();

			// The friends on the picked floor.
			GameObject floorFriends = MenuChild(root, "Panel_FloorFriends");
			UIPanel floorFriendsPanel = floorFriends.AddComponent<UIPanel>();
			GameObject friendGrid = MenuChild(MenuScroller(floorFriends, "Scroll_FloorFriends"), "Grid_FloorFriends");
			friendGrid.AddComponent<UIGrid>();
			FriendProgressPopulator friendPopulator = friendGrid.AddComponent<FriendProgressPopulator>();
			friendPopulator.uiPrefab = (GameObject)Resources.Load("Map/FloorFriend");
			if (friendPopulator.uiPrefab.GetComponent<MapFloorFriendShown>() == null)
			{
				friendPopulator.uiPrefab.AddComponent<MapFloorFriendShown>();
			}
			// The sprite whose atlas shader the friends' pictures are drawn with.
			GameObject spriteTemplate = MenuPanel(floorFriends, "Sprite_FriendTemplate");
			UIAtlas atlas = spriteTemplate.AddComponent<UIAtlas>();
			atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
			spriteTemplate.AddComponent<UISprite>().atlas = atlas;
			friendPopulator.uiSprite = spriteTemplate;
			FriendProgressTowerPopulator towerFriends = floorFriends.AddComponent<FriendProgressTowerPopulator>();
			towerFriends.MidList = new FriendProgressTowerItem { Populator = friendPopulator, FloorString = MenuChild(floorFriends, "Label_FloorFriends").AddComponent<UILabel>() };
			Action showFloor = () =>
			{
				offerGear();
				towerFriends.RefreshGrid();
			};
			towerGraph.On("TowerPopulateFinished", showFloor);

			// The wireframe cameras, campaign and endless, and the wireframe towers they show.
			FrontendWireframeCameraController wireframeCamera = MapWireframeCamera("Camera_Wireframe", infoPanel, up, down, playObject);
			wireframeCamera.friendProgressTowerInfo = floorFriendsPanel;
			wireframeCamera.FriendProgressTowerPopulator = towerFriends;
			FrontendWireframeCameraController endlessCamera = MapWireframeCamera("Camera_WireframeEndless", infoPanel, up, down, playObject);
			endlessCamera.endlessTowerInfo = endlessInfo;
			endlessCamera.FriendProgressTowerPopulator = towerFriends;
			GameObject wireframe = new GameObject("Wireframe");
			FrontendMapWireframeDisplayController display = wireframe.AddComponent<FrontendMapWireframeDisplayController>();
			display.towerCamera = wireframeCamera;
			display.cameraRootTranslation = new Vector3(0f, 0.5f, -3f);
			display.cameraRootRotation = new Vector3(10f, 0f, 0f);

			GameObject map = MenuChild(root, "Map");
			GameObject managerObject = MenuChild(map, "WorldMapManager");
			FrontendWorldMapManager manager = managerObject.AddComponent<FrontendWorldMapManager>();
			List<FrontendWireframeTower> wireframeTowers = new List<FrontendWireframeTower>();
			List<FrontendMapGameModeInfo> districts = new List<FrontendMapGameModeInfo>();
			foreach (DistrictParameters district in game.Districts)
			{
				FrontendMapDistrictInfo districtInfo = MapDistrict<FrontendMapDistrictInfo>(map, district, districts.Count);
				districts.Add(districtInfo);
				for (int t = 0; t < district.TowerWithinDistrict.Length; t++)
				{
					TowerParameters tower = district.TowerWithinDistrict[t];
					FrontendWireframeTower towerWireframe = MapWireframeTower(wireframe, tower, wireframeCamera, loader, towerName, floorLabel, ranking, towerGraph);
					wireframeTowers.Add(towerWireframe);
					FrontendMapTowerInfo towerInfo = MapTower(districtInfo, tower, t, towerWireframe, LevelType.Campaign);
					for (int floor = 0; floor < tower.TotalFloorCount; floor++)
					{
						FrontendMapTowerInfo picked = towerInfo;
						int floorIndex = floor;
						GameObject select = MenuChild(towerInfo.gameObject, "Button_" + tower.TowerName + "_Floor" + (floor + 1));
						PlayMakerFSM floorGraph = select.AddComponent<PlayMakerFSM>();
						select.AddComponent<MenuNguiEvents>().fsm = floorGraph;
						floorGraph.On(MenuNguiEvents.ClickEvent, () => MapPickFloor(picked, floorIndex, play, up, down));
					}
				}
			}

			// The endless district: its tower opens once the first twenty minutes are played, and
			// its wireframe has the endless floor only.
			FrontendMapEndlessInfo endless = MapDistrict<FrontendMapEndlessInfo>(map, game.EndlessDistrict, districts.Count);
			districts.Add(endless);
			TowerParameters endlessTower = game.EndlessDistrict.TowerWithinDistrict[0];
			FrontendWireframeTower endlessWireframe = MapWireframeTower(wireframe, endlessTower, endlessCamera, loader, towerName, floorLabel, ranking, towerGraph);
			endlessWireframe.overrideInfoPanel = endlessInfo;
			wireframeTowers.Add(endlessWireframe);
			MapTower(endless, endlessTower, 0, endlessWireframe, LevelType.Endless);
			FrontendSimpleLevelTransition toArcade = MenuChild(endless.gameObject, "Button_ToArcadeMode").AddComponent<FrontendSimpleLevelTransition>();
			toArcade.levelName = "ArcadeMode";
			toArcade.delay = 0.2f;
			display.allTowers = wireframeTowers.ToArray();

			AddMapOnline(root);

			// The map camera: it zooms between districts and towers, selects the wireframe tower of
			// the highlighted tower, and its graph shows the highlighted tower's star total.
			FrontendMapCameraController camera = (FrontendMapCameraController)UnityEngine.Object.FindObjectOfType(typeof(FrontendMapCameraController));
			if (camera == null)
			{
				GameObject cameraObject = new GameObject("Camera_Map");
				Transform finger = MenuChild(cameraObject, "Finger").transform;
				cameraObject.AddComponent<FrontendCameraSlerper>().fingerPoint = finger;
				camera = cameraObject.AddComponent<FrontendMapCameraController>();
				camera.fingerObject = finger;
				cameraObject.GetComponent<FrontendCameraSlerper>().cameraController = camera;
			}
			camera.manager = manager;
			camera.wireframeController = display;
			camera.camera_wireframe = wireframeCamera;
			camera.endless_camera_wireframe = endlessCamera;
			camera.fsm = camera.gameObject.AddComponent<PlayMakerFSM>();
			camera.fsm.On("TowerHighlightChanged", () =>
			{
				FrontendMapTowerInfo highlighted = camera.currentTowerHighlight == null ? null : camera.currentTowerHighlight.GetComponent<FrontendMapTowerInfo>();
				towerStars.text = highlighted != null && highlighted.levelType == LevelType.Campaign ? highlighted.StarTotalString : "";
				showFloor();
			});
			wireframeCamera.cameraCtrl_3D = camera;
			endlessCamera.cameraCtrl_3D = camera;
			fallthrough.mainCamera = camera;
			fallthrough.wireframeCamera = wireframeCamera;
			back.camera3d = camera;
			back.cameraWireframe = wireframeCamera;
			foreach (FrontendMapGameModeInfo district in districts)
			{
				district.mainCamera = camera;
				foreach (FrontendMapTowerInfo tower in district.towers)
				{
					tower.mainCamera = camera;
				}
			}
		}

		// The play button's stamina check, for the picked floor's mode: with stamina enough (or, in
		// story, before the first twenty minutes are played) its graph presses the loader; without,
		// the stamina panel opens, whose button takes the player to the supplies of the main menu
		// and whose close button shuts it.
		static void MapStaminaCheck(GameObject root, GameObject playObject, GameObject loader)
		{
			GameObject failPanel = MenuPanel(root, "Panel_StaminaFail");
			failPanel.AddComponent<MenuShownOnScreen>().shownAs = "Panel_MapStaminaFail";
			UIPanel failPanelWidget = failPanel.AddComponent<UIPanel>();
			FrontendMainMenuLoadOnClick toSupplies = MenuChild(failPanel, "Button_GetStamina").AddComponent<FrontendMainMenuLoadOnClick>();
			toSupplies.levelName = "MainMenu";
			toSupplies.start = FrontendMenuBridge.StartingScreen.Perks;
			MenuChild(failPanel, "Button_CloseStaminaFail").AddComponent<FrontendArbitaryEnabler>().stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = failPanel, action = FrontendArbitaryEnabler.Action.Disable } };

			GameObject fight = MenuPanel(playObject, "Graph_Fight");
			fight.AddComponent<MenuGraphStart>().entered = () => loader.SendMessage("OnClick");
			FrontendStaminaConditionAction check = playObject.AddComponent<FrontendStaminaConditionAction>();
			check.staminaFailPanel = failPanelWidget;
			check.onSuccess = new[]
			{
				new NeededAction { action = NeededAction.What.Enable, target = fight },
				new NeededAction { action = NeededAction.What.Disable, target = fight, delay = new FrontendDelayTrigger { time = 0.1f } },
			};
			check.onFailure = new[] { new NeededAction { action = NeededAction.What.Enable, target = failPanel } };
		}

		// A district of the map, with the point its camera zooms to and where the finger rests.
		static T MapDistrict<T>(GameObject map, DistrictParameters district, int place) where T : FrontendMapGameModeInfo
		{
			GameObject districtObject = MenuChild(map, district.DistrictName);
			districtObject.transform.position = new Vector3(place * 20f, 0f, 0f);
			T info = districtObject.AddComponent<T>();
			info.districtParam = district;
			info.cameraTarget = MenuChild(districtObject, "CameraTarget").transform;
			info.fingerHome = MenuChild(districtObject, "FingerHome").transform;
			info.towers = new FrontendMapTowerInfo[0];
			return info;
		}

		static FrontendMapTowerInfo MapTower(FrontendMapGameModeInfo district, TowerParameters tower, int place, FrontendWireframeTower wireframeTower, LevelType levelType)
		{
			GameObject towerObject = MenuChild(district.gameObject, tower.TowerName);
			towerObject.transform.localPosition = new Vector3(place * 4f, 0f, 2f);
			FrontendMapTowerInfo info = towerObject.AddComponent<FrontendMapTowerInfo>();
			info.district = district;
			info.towerObject = towerObject;
			info.cameraTarget = MenuChild(towerObject, "CameraTarget").transform;
			info.towerParameters = tower;
			info.wireframeTower = wireframeTower;
			info.levelType = levelType;
			FrontendMapTowerInfo[] towers = new FrontendMapTowerInfo[district.towers.Length + 1];
			district.towers.CopyTo(towers, 0);
			towers[towers.Length - 1] = info;
			district.towers = towers;
			return info;
		}

		// A tower's wireframe: a floor piece for each run of floors of GameParams.
		static FrontendWireframeTower MapWireframeTower(GameObject wireframe, TowerParameters tower, FrontendWireframeCameraController camera, GameObject play, UILabel towerName, UILabel floorLabel, FrontendMapStarRanking ranking, PlayMakerFSM graph)
		{
			GameObject towerObject = MenuChild(wireframe, "Wireframe_" + tower.TowerName);
			FrontendWireframeTower wireframeTower = towerObject.AddComponent<FrontendWireframeTower>();
			wireframeTower.cameraCtrl_wireframe = camera;
			wireframeTower.startButton = play.GetComponent<UIButton>();
			wireframeTower.towerDisplayNameLabel = towerName;
			wireframeTower.floorString = floorLabel;
			wireframeTower.floorRanking = ranking;
			wireframeTower.fsm = graph;
			wireframeTower.Floors = new FrontendWireframeFloor[tower.FloorData.Length];
			for (int i = 0; i < tower.FloorData.Length; i++)
			{
				FrontendWireframeFloor floor = MenuChild(towerObject, "Floors_" + (i + 1)).AddComponent<FrontendWireframeFloor>();
				floor.floorPrefab = (GameObject)Resources.Load("Map/WireframeFloor");
				floor.floorCount = tower.FloorData[i].NumberOfFloors;
				wireframeTower.Floors[i] = floor;
			}
			return wireframeTower;
		}

		static FrontendWireframeCameraController MapWireframeCamera(string name, UIPanel info, FrontendWireframeTowerScroll up, FrontendWireframeTowerScroll down, GameObject play)
		{
			FrontendWireframeCameraController camera = new GameObject(name).AddComponent<FrontendWireframeCameraController>();
			camera.wireframeTowerInfo = info;
			camera.scrollUpButton = up;
			camera.scrollDownButton = down;
			camera.fightButton = play;
			return camera;
		}

		static FrontendWireframeTowerScroll MapFloorArrow(GameObject parent, string name, int step)
		{
			GameObject arrow = MenuChild(parent, name);
			arrow.AddComponent<UIButton>();
			FrontendWireframeTowerScroll scroll = arrow.AddComponent<FrontendWireframeTowerScroll>();
			scroll.scrollAmount = step;
			return scroll;
		}

		// A floor button's graph: the player's taps on the tower's district (unless it is the
		// highlighted one) and on the tower, then presses of the arrows until the wireframe tower
		// has set the play button to the floor.
		static void MapPickFloor(FrontendMapTowerInfo tower, int floor, FrontendLoadLevel play, FrontendWireframeTowerScroll up, FrontendWireframeTowerScroll down)
		{
			if (!tower.district.IsHighlightedDistrict)
			{
				tower.district.SendMessage("OnClick");
			}
			tower.SendMessage("OnClick");
			while (play.subLevelIndex != floor)
			{
				FrontendWireframeTowerScroll arrow = play.subLevelIndex < floor ? up : down;
				if (!arrow.GetDesiredVisibility())
				{
					return;
				}
				arrow.gameObject.SendMessage("OnPress", true);
				arrow.gameObject.SendMessage("OnPress", false);
			}
		}

		// The offer of the picked floor's recommended gear, opened when the player lacks some of the
		// gear; its vest button opens the clothing shop on the vest.
		static Action MapRecommendedGear(GameObject root)
		{
			GameObject offer = MenuPanel(root, "Panel_RecommendedGear");
			offer.AddComponent<MenuShownOnScreen>().shownAs = "Panel_RecommendedGear";
			RecommendedGearProvider provider = offer.AddComponent<RecommendedGearProvider>();
			UILabel vest = MenuLabel(offer, "Label_RecommendedVest");
			UILabel weapon = MenuLabel(offer, "Label_RecommendedWeapon");
			PlayMakerFSM graph = offer.AddComponent<PlayMakerFSM>();
			MenuChild(offer, "Button_RecommendedVest").AddComponent<MenuNguiEvents>().fsm = graph;
			graph.On(MenuNguiEvents.ClickEvent, provider.PromptCurrentVest);
			return () =>
			{
				bool offered = !SingletonBehaviour<LevelManager>.Instance.LastTowerVisitedLevel.IsEndless && provider.CurrentRecommendedGear != null && provider.ShouldShowPrompt;
				if (offered)
				{
					vest.text = provider.ShouldShowVest ? provider.VestID : "";
					weapon.text = provider.ShouldShowWeapon ? provider.WeaponID : "";
				}
				NGUITools.SetActive(offer, offered);
			};
		}

		// The level options of the debug build: unlock every floor, lock them all again, or give
		// every floor three stars.
		static void MapDebugPanel(GameObject root)
		{
			GameObject debug = MenuChild(root, "Panel_DebugLevels");
			MenuChild(debug, "Button_Debug_UnlockAllLevels").AddComponent<FrontendOptionLevelProgression>().UnlockAllLevels = true;
			MenuChild(debug, "Button_Debug_ResetAllLevels").AddComponent<FrontendOptionLevelProgression>().ResetAllLevels = true;
			MenuChild(debug, "Button_Debug_ThreeStarAllLevels").AddComponent<FrontendOptionLevelProgression>().ThreeStarAllLevels = true;
		}
	}

	// What a player sees of a friend on the picked floor: the friend's name, once placed.
	public sealed class MapFloorFriendShown : MonoBehaviour
	{
		void Start()
		{
			Debug.Log("[screen] Floor friend: " + GetComponent<FriendProgressButton>().item.Name);
		}
	}
}
