// The online services' part of the scenes (see Scenes.cs): the persistent friend tracker with its
// loaders and savers (their URL fields are paths put after GAME_PROGRESS_URL), the Facebook state
// and the receipt verifier, the offers session and the intro movie, in the first scene; and in the
// main menu the Facebook sign-in and sign-out buttons with the legal screen, the invite and share
// buttons (a finished tower's share on the rewards screen), the leaderboards and the weekly crown,
// the funds screen with the gold and cash buttons, the purchase result panels, the offers trigger,
// the Game Center button (hidden on this build), the settings' support page, the rewards screen's
// brag and the tattoo perks' exit report. Buttons whose PlayMaker graph calls a method on a click
// carry a PlayMakerFSM and the NGUI event proxy (Scenes.Menus.cs); the builder registers what the
// graph does. On the map, the camera's controller that starts the friends' loading, each
// district's grid of friend markers (Prefabs/OnlineMapFriend), each tower's summary of the friends
// who stopped there (Prefabs/OnlineTowerFriend) and the report of the endless district's button.
// On the floor HUD, the pause menu's analytics and, in endless runs, the passed friend and the
// friends' streets.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void AddOnlineObjects()
		{
			Place("OnlineServices");
			// The device's quality level, chosen from its memory as on a phone: the rating prompt
			// is left out at the lowest level.
			Place("QualityChooser");
			// Kept for the whole run beside the managers: the shader holder, the localisation's
			// debug display (drawn by DebugManager in debug builds) and the offers session, which
			// closes the terms and offers sessions when the app quits.
			new GameObject("ShaderContainer").AddComponent<ShaderContainer>();
			GameObject localisationDebugger = new GameObject("LocalisationDebugger");
			localisationDebugger.AddComponent<PersistentLevel>();
			localisationDebugger.AddComponent<LocalisationDebugger>();
			GameObject offersSession = new GameObject("PopTheOfferSDK_Session");
			offersSession.AddComponent<PopTheOfferSDK_Session>();
			offersSession.AddComponent<PersistentLevel>();
			// The intro movie, kept for the whole run: it plays as the title loads, once a run and
			// once a game (the save remembers it), with the music off while it plays.
			GameObject introMovie = new GameObject("IntroMovie");
			introMovie.AddComponent<PersistentLevel>();
			PlayFullscreenMovie movie = introMovie.AddComponent<PlayFullscreenMovie>();
			movie.movieFileName = "Intro.mp4";
			movie.skippableWithTouch = true;
			movie.playWhenLevelLoaded = true;
			movie.loadedLevelName = "TitleScreen";
			movie.MovieFinishedCallbackObject = new GameObject[0];

			// The map's friend marker (for the map's FriendProgress*Populator.uiPrefab): a friend
			// placed on the map is written to the log.
			GameObject mapFriend = (GameObject)Resources.Load("Prefabs/OnlineMapFriend");
			if (mapFriend.GetComponent<OnlineFriendShown>() == null)
			{
				mapFriend.AddComponent<OnlineFriendShown>().shownAs = "Map friend";
			}
			GameObject towerFriend = (GameObject)Resources.Load("Prefabs/OnlineTowerFriend");
			if (towerFriend.GetComponent<OnlineFriendShown>() == null)
			{
				towerFriend.AddComponent<OnlineFriendShown>().shownAs = "Tower friend";
			}
		}

		// The map's friends: the map camera's controller starts the friends' loading when it is
		// enabled (its slerper follows the finger, which the camera's zooms move), each district's
		// grid shows the friends whose furthest floor is in that district, and each tower's grid
		// the player and the friends whose furthest floor is in that tower.
		static partial void AddMapOnline(GameObject root)
		{
			GameObject camera = new GameObject("Camera_Map");
			Transform finger = MenuChild(camera, "Finger").transform;
			camera.AddComponent<FrontendCameraSlerper>().fingerPoint = finger;
			FrontendMapCameraController controller = camera.AddComponent<FrontendMapCameraController>();
			controller.fingerObject = finger;
			camera.GetComponent<FrontendCameraSlerper>().cameraController = controller;

			GameObject uiPrefab = (GameObject)Resources.Load("Prefabs/OnlineMapFriend");
			GameObject towerPrefab = (GameObject)Resources.Load("Prefabs/OnlineTowerFriend");
			GameObject uiSprite = (GameObject)Resources.Load("Prefabs/OnlineFriendSprite");
			foreach (DistrictParameters district in Resources.Load<GameParameters>("GameParams").Districts)
			{
				GameObject districtObject = root.transform.Find("Map/" + district.DistrictName).gameObject;
				GameObject friends = MenuChild(districtObject, "Grid_Friends");
				friends.AddComponent<UIGrid>();
				FriendProgressDistrictPopulator populator = friends.AddComponent<FriendProgressDistrictPopulator>();
				populator.uiPrefab = uiPrefab;
				populator.uiSprite = uiSprite;
				populator.districtID = district.Index;
				foreach (TowerParameters tower in district.TowerWithinDistrict)
				{
					Transform towerObject = districtObject.transform.Find(tower.TowerName);
					if (towerObject == null)
					{
						continue;
					}
					GameObject towerFriends = MenuChild(towerObject.gameObject, "Grid_TowerFriends");
					towerFriends.AddComponent<UIGrid>();
					FriendProgressTowerSummaryPopulator summary = towerFriends.AddComponent<FriendProgressTowerSummaryPopulator>();
					summary.uiPrefab = towerPrefab;
					summary.uiSprite = uiSprite;
					summary.districtID = district.Index;
					summary.towerID = tower.TowerIndex;
				}
			}

			// The endless district's button: its first press after the first twenty minutes, before
			// any endless run, is reported.
			FrontendMapEndlessInfo endless = root.GetComponentInChildren<FrontendMapEndlessInfo>();
			FrontendSimpleLevelTransition toEndless = endless == null ? null : endless.GetComponentInChildren<FrontendSimpleLevelTransition>();
			if (toEndless != null)
			{
				toEndless.gameObject.AddComponent<FrontendEndlessDistrictAnalyticsSubmitter>();
			}
		}

		// The floor HUD's online parts. The pause menu's buttons report the pause to analytics: the
		// pause button opens it, resume, restart and quit close it, and the objectives' info buttons
		// count their clicks; the objectives shown at the floor's start report the same way on
		// their own. In an endless run, a friend whose best run this week ends on the wave just
		// cleared pops up as passed, and the trials tracker lights the friends' pictures on the
		// streets around the player's.
		static partial void AddFloorHudOnline(GameObject hud, GameObject panel, PlayMakerFSM fsm)
		{
			Transform pauseMenu = hud.transform.Find("Panel_PauseMenu");
			OnlinePauseEvent(panel.transform.Find("Button_Pause"), FrontendSendAnalyticsEvent.PauseEventType.StartPause, false);
			OnlinePauseEvent(pauseMenu.Find("Button_Resume"), FrontendSendAnalyticsEvent.PauseEventType.Resume, false);
			OnlinePauseEvent(pauseMenu.Find("Button_Quit"), FrontendSendAnalyticsEvent.PauseEventType.Quit, false);
			foreach (FrontendRestartLevel restart in pauseMenu.GetComponentsInChildren<FrontendRestartLevel>(true))
			{
				OnlinePauseEvent(restart.transform, FrontendSendAnalyticsEvent.PauseEventType.Restart, false);
			}
			foreach (HUDObjectivesDetailsMenu details in hud.GetComponentsInChildren<HUDObjectivesDetailsMenu>(true))
			{
				OnlineInfoEvents(details.comboGuides, false);
			}
			foreach (HUDIntroObjectiveDisplay intro in hud.GetComponentsInChildren<HUDIntroObjectiveDisplay>(true))
			{
				OnlineInfoEvents(intro.comboDetailButtons, true);
				foreach (HUDCancelObjectiveDisplay close in hud.GetComponentsInChildren<HUDCancelObjectiveDisplay>(true))
				{
					if (close.parentDisplay == intro.gameObject)
					{
						OnlinePauseEvent(close.transform, FrontendSendAnalyticsEvent.PauseEventType.Resume, true);
					}
				}
			}

			if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType != LevelType.Endless)
			{
				return;
			}
			GameObject passed = LevelChild(hud, "Panel_PassedFriend");
			SendPassedFriendEventToPlaymakerFSM sender = passed.AddComponent<SendPassedFriendEventToPlaymakerFSM>();
			GameObject popup = LevelChild(passed, "Popup_PassedFriend");
			UILabel friendName = LevelChild(popup, "Label_PassedFriendName").AddComponent<UILabel>();
			friendName.gameObject.AddComponent<LevelShownOnScreen>();
			UITexture picture = LevelChild(popup, "IMG_FRIEND").AddComponent<UITexture>();
			popup.AddComponent<OnlineHideAfter>().seconds = 3f;
			passed.AddComponent<PlayMakerFSM>().On("PassedFriend", () =>
			{
				friendName.text = sender.LastProfileName;
				picture.mainTexture = sender.LastProfilePicture;
				popup.SetActive(true);
			});
			popup.SetActive(false);

			GameObject trials = LevelChild(panel, "FriendProgress_Trials");
			FriendProgressTrialsTracker tracker = trials.AddComponent<FriendProgressTrialsTracker>();
			tracker.atlas = Resources.Load<GameObject>("Prefabs/OnlineHudAtlas").GetComponent<UIAtlas>();
			tracker.firstStreetRelativeToPlayer = 2;
			tracker.profileSprites = new UISprite[5];
			for (int i = 0; i < tracker.profileSprites.Length; i++)
			{
				tracker.profileSprites[i] = OnlineHudSprite(trials, "Sprite_FriendStreet" + (i + 1), tracker.atlas, "FriendStreet" + (i + 1));
			}
			tracker.playerProfileSprite = OnlineHudSprite(trials, "Sprite_PlayerStreet", tracker.atlas, "PlayerStreet");
			fsm.On("FSM_Event_Update_Wave", () => tracker.refreshNow = true);
		}

		static void OnlinePauseEvent(Transform button, FrontendSendAnalyticsEvent.PauseEventType type, bool objectives)
		{
			if (button == null)
			{
				return;
			}
			FrontendSendAnalyticsEvent sender = button.gameObject.AddComponent<FrontendSendAnalyticsEvent>();
			sender.PauseEvent = type;
			sender.IsObjectivesEvent = objectives;
		}

		// The objectives' info buttons, first to third.
		static void OnlineInfoEvents(HUDComboGuide[] buttons, bool objectives)
		{
			FrontendSendAnalyticsEvent.PauseEventType[] types = { FrontendSendAnalyticsEvent.PauseEventType.ObjInfo1, FrontendSendAnalyticsEvent.PauseEventType.ObjInfo2, FrontendSendAnalyticsEvent.PauseEventType.ObjInfo3 };
			for (int i = 0; buttons != null && i < buttons.Length && i < types.Length; i++)
			{
				OnlinePauseEvent(buttons[i] == null ? null : buttons[i].transform, types[i], objectives);
			}
		}

		static UISprite OnlineHudSprite(GameObject parent, string name, UIAtlas atlas, string spriteName)
		{
			UISprite sprite = LevelChild(parent, name).AddComponent<UISprite>();
			sprite.atlas = atlas;
			sprite.spriteName = spriteName;
			return sprite;
		}

		static partial void AddMainMenuOnline(GameObject root)
		{
			GameObject online = Place("OnlineMainMenu");
			online.transform.SetParent(root.transform, false);

			// Signed in, the friends and their progress start loading.
			FacebookStartBackgroundLoading friendsLoading = online.transform.Find("FriendsLoading").GetComponent<FacebookStartBackgroundLoading>();
			OnlineClick<FrontendFacebookSignInButton>(online, "Button_SignInToFacebook", button => button.SignIn())
				.fsm.On("Facebook_Login_Success", friendsLoading.StartBackgroundLoading);
			OnlineClick<FrontendFacebookSignInButton>(online, "Button_SignOutOfFacebook", button => button.SignOut());
			OnlineClick<FrontendInviteFriendButton>(online, "Button_Invite_Friends", button => button.InviteViaFacebook());
			// A tower just finished is shared from its panel on the rewards screen.
			GameObject towerComplete = root.transform.Find("Panel_FloorComplete/Panel_TowerComplete").gameObject;
			GameObject shareTower = MenuChild(towerComplete, "Button_ShareTower");
			shareTower.AddComponent<FrontendShareButton>().Fsm = shareTower.AddComponent<PlayMakerFSM>();
			OnlineClick<FrontendShareButton>(towerComplete, "Button_ShareTower", button => button.ShareTowerComplete());
			// The first connection shows the Facebook legal text: accepting it signs in, cancelling
			// closes it; once the player has signed in before, connecting signs in at once.
			FrontendFacebookSignInButton signIn = online.transform.Find("Button_SignInToFacebook").GetComponent<FrontendFacebookSignInButton>();
			GameObject legal = online.transform.Find("Panel_FacebookLegal").gameObject;
			OnlineClick<Transform>(online, "Button_ConnectToFacebook", button =>
			{
				if (signIn.HasEverLoggedInToFacebook)
				{
					signIn.SignIn();
				}
				else
				{
					NGUITools.SetActive(legal, true);
				}
			});
			OnlineClick<FacebookLegalScreenAccept>(online, "Panel_FacebookLegal/Button_FacebookLegal_Accept", button =>
			{
				NGUITools.SetActive(legal, false);
				signIn.SignIn();
			});
			OnlineClick<FacebookLegalScreenCancel>(online, "Panel_FacebookLegal/Button_FacebookLegal_Cancel", button => NGUITools.SetActive(legal, false));
			legal.AddComponent<MenuShownOnScreen>().shownAs = "Panel_FacebookLegal";

			// The funds screen opens from its jump button; the result panels open their popup on
			// their FSM's trigger event.
			GameObject funds = online.transform.Find("Panel_Funds").gameObject;
			foreach (UILabel label in funds.GetComponentsInChildren<UILabel>(true))
			{
				label.gameObject.AddComponent<MenuShownOnScreen>().shownAs = label.transform.parent.name + "/" + label.name;
			}
			OnlineClick<Transform>(online, "To_Funds_Root", button => NGUITools.SetActive(funds, true));
			// The leaderboards: opening them starts the friends' loading; once the friends are in,
			// their graph fills the all-time and the weekly endless ranks.
			GameObject leaderboards = online.transform.Find("Panel_Leaderboards").gameObject;
			leaderboards.AddComponent<OnlineLeaderboardsGraph>();
			OnlineClick<Transform>(online, "Button_Leaderboards", button => NGUITools.SetActive(leaderboards, true));
			OnlineShowRows("Prefabs/OnlineFriendRow");
			GameObject crown = online.transform.Find("Panel_Crown").gameObject;
			crown.AddComponent<OnlineCrownGraph>();
			foreach (UILabel label in crown.GetComponentsInChildren<UILabel>(true))
			{
				label.gameObject.AddComponent<MenuShownOnScreen>().shownAs = label.name;
			}

			OnlinePopupOn(online, "Panel_IAPPurchaseSuccess", "TriggerIAPPurchaseSuccessPanel");
			OnlinePopupOn(online, "Panel_IAPPurchaseFailure", "TriggerIAPPurchaseFailurePanel");
			OnlinePopupOn(online, "Panel_IAPNetworkAuthorisationFailure", "TriggerIAPNetworkAuthorisationFailurePanel_Android");

			// The settings' support button opens the support page in the browser.
			Transform settings = root.transform.Find("Panel_Settings");
			if (settings != null)
			{
				FrontendOpenWebPage support = MenuChild(settings.gameObject, "Button_Support").AddComponent<FrontendOpenWebPage>();
				support.DefaultURL_Android = "https://support.game.example/android";
				support.DefaultURL_iOS = "https://support.game.example/ios";
				support.DefaultURL_Other = "https://support.game.example/";
				support.LocalisedURLs_Android = new LocalisedURL[0];
				support.LocalisedURLs_iOS = new LocalisedURL[0];
				support.LocalisedURLs_Other = new LocalisedURL[0];
			}

			OnlineBragPanel(root);

			// The tattoo perks: leaving them without having bought one is reported.
			Transform gear = root.transform.Find("Panel_Gear");
			Transform tattooPerks = gear == null ? null : gear.Find("Panel_TattooPerks");
			if (tattooPerks != null)
			{
				tattooPerks.gameObject.AddComponent<TattooPerkAnalyticsContainer>();
				OnlineTattooPerksGraph perksGraph = tattooPerks.gameObject.AddComponent<OnlineTattooPerksGraph>();
				gear.GetComponent<PlayMakerFSM>().On("PurchaseSuccess", perksGraph.PerkBought);
			}
		}

		// The rewards screen's brag: when a friend's furthest floor is the floor just finished, the
		// panel shows that friend once the XP is in; its button taunts the friend on Facebook, and
		// closing it lets the rewards go on.
		static void OnlineBragPanel(GameObject root)
		{
			Transform rewards = root.transform.Find("Panel_FloorComplete");
			GameObject central = GameObject.Find("CustomisationCentral");
			if (rewards == null || central == null)
			{
				return;
			}
			FrontendRewardMediator mediator = central.GetComponent<FrontendRewardMediator>();
			GameObject brag = MenuPanel(rewards.gameObject, "Panel_Brag");
			brag.AddComponent<MenuShownOnScreen>().shownAs = "Panel_Brag";
			FriendBragPopulator populator = brag.AddComponent<FriendBragPopulator>();
			mediator.bragPopulator = populator;
			populator.uiBragPanel = brag;
			populator.nameLabel = MenuLabel(brag, "Label_FriendName").gameObject;
			populator.profileIcon = MenuChild(brag, "IMG_FRIEND");
			populator.profileIcon.AddComponent<UITexture>();
			populator.uiSprite = (GameObject)Resources.Load("Prefabs/OnlineFriendSprite");
			GameObject share = MenuChild(brag, "Button_Brag");
			share.AddComponent<FrontendShareButton>().Fsm = share.AddComponent<PlayMakerFSM>();
			populator.shareButton = share;
			OnlineClick<FrontendShareButton>(brag, "Button_Brag", button => button.ShareTaunt());
			MenuChild(brag, "Button_BragDone");
			OnlineClick<Transform>(brag, "Button_BragDone", button =>
			{
				NGUITools.SetActive(brag, false);
				mediator.OnBragPanelDone();
			});
			OnlineBragGraph graph = MenuChild(rewards.gameObject, "BragGraph").AddComponent<OnlineBragGraph>();
			graph.mediator = mediator;
			FrontendRewardXP[] xp = rewards.GetComponentsInChildren<FrontendRewardXP>(true);
			graph.xp = xp.Length > 0 ? xp[0] : null;
			graph.panel = brag;
		}

		// The PlayMaker graph of the named button: on a click it calls the action on the button's
		// component.
		static T OnlineClick<T>(GameObject parent, string name, Action<T> action) where T : Component
		{
			GameObject button = parent.transform.Find(name).gameObject;
			T component = button.GetComponent<T>();
			PlayMakerFSM fsm = button.GetComponent<PlayMakerFSM>() ?? button.AddComponent<PlayMakerFSM>();
			fsm.On(MenuNguiEvents.ClickEvent, () => action(component));
			button.AddComponent<MenuNguiEvents>().fsm = fsm;
			return component;
		}

		// A friend's row as a player sees it: its labels are written to the log.
		static void OnlineShowRows(string rowPrefab)
		{
			GameObject row = (GameObject)Resources.Load(rowPrefab);
			foreach (UILabel label in row.GetComponentsInChildren<UILabel>(true))
			{
				if (label.GetComponent<MenuShownOnScreen>() == null)
				{
					label.gameObject.AddComponent<MenuShownOnScreen>().shownAs = "Friend " + label.name;
				}
			}
		}

		// A purchase result panel: its graph shows its popup on the panel's event, and the popup's
		// close button ("Button_CloseIAPPurchaseFailure") hides it again.
		internal static void OnlinePopupOn(GameObject parent, string panel, string eventName)
		{
			GameObject popup = parent.transform.Find(panel).GetChild(0).gameObject;
			MenuCloseAfter(MenuChild(popup, "Button_Close" + panel.Substring("Panel_".Length)), popup);
			parent.transform.Find(panel).GetComponent<PlayMakerFSM>().On(eventName, () => NGUITools.SetActive(popup, true));
		}
	}

	// The leaderboards' PlayMaker graph: it asks the panel's FacebookStatusChecker every frame
	// whether the friends have loaded, then has the ranks filled, once each time the panel opens.
	public sealed class OnlineLeaderboardsGraph : MonoBehaviour
	{
		bool populated;

		void OnEnable()
		{
			populated = false;
		}

		void Update()
		{
			if (populated || !GetComponent<FacebookStatusChecker>().have_friends_finished_loading)
			{
				return;
			}
			populated = true;
			GetComponentInChildren<FriendProgressEndlessPopulator>().DoPopulate();
			GetComponentInChildren<FriendProgressWeeklyEndlessPopulator>().DoPopulate();
		}
	}

	// The rewards screen's graph for the brag: once the floor's XP is in, a first play of a floor
	// that a friend reached shows the brag panel, once for each floor report.
	public sealed class OnlineBragGraph : MonoBehaviour
	{
		public FrontendRewardMediator mediator;
		public FrontendRewardXP xp;
		public GameObject panel;
		FrontendReportCard decidedFor;

		void Update()
		{
			FrontendReportCard report = mediator.GetReportCard();
			if (report == null || report == decidedFor || xp == null || !xp.IsXPComplete)
			{
				return;
			}
			decidedFor = report;
			if (!report.isReplayPlay && mediator.ShouldShowBragPanel)
			{
				NGUITools.SetActive(panel, true);
			}
		}
	}

	// The tattoo perks' graph: the perks closing (another kind of gear picked, the shop left)
	// with no perk bought since they opened reports a visit without a purchase.
	public sealed class OnlineTattooPerksGraph : MonoBehaviour
	{
		bool bought;

		public void PerkBought()
		{
			bought = true;
		}

		void OnEnable()
		{
			bought = false;
		}

		void OnDisable()
		{
			if (!bought && FrontendGearMediator.GetFromCustomisationCentral() != null)
			{
				GetComponent<TattooPerkAnalyticsContainer>().FireNoBuyAnalyticsEvent();
			}
		}
	}

	// The weekly crown panel's graph: once last week's winner is known and the crown not yet
	// shown, it writes the winner, the record and the crowns won, opens the popup and marks the
	// crown shown.
	public sealed class OnlineCrownGraph : MonoBehaviour
	{
		void Update()
		{
			FriendCrownsContainer crown = GetComponent<FriendCrownsContainer>();
			if (!crown.ShouldShowCrown || !crown.HasCrownWinningFriend)
			{
				return;
			}
			GameObject popup = transform.GetChild(0).gameObject;
			popup.transform.Find("Label_CrownName").GetComponent<UILabel>().text = crown.CrownWinningFriendName;
			popup.transform.Find("Label_CrownRecord").GetComponent<UILabel>().text = crown.CrownWinningFriendRecord.ToString();
			popup.transform.Find("Label_CrownCount").GetComponent<UILabel>().text = crown.CrownWinningFriendNumCrowns.ToString();
			NGUITools.SetActive(popup, true);
			crown.ShowCrown();
		}
	}

	// A popup of the HUD's graph that tweens away by itself some seconds after it opens.
	public sealed class OnlineHideAfter : MonoBehaviour
	{
		public float seconds;
		float shownAt;

		void OnEnable()
		{
			shownAt = Time.time;
		}

		void Update()
		{
			if (Time.time - shownAt >= seconds)
			{
				gameObject.SetActive(false);
			}
		}
	}

	// What a player sees of a friend's marker: the friend it stands for, once it is placed.
	public sealed class OnlineFriendShown : MonoBehaviour
	{
		public string shownAs;

		void Start()
		{
			FriendProgressItem friend = GetComponent<FriendProgressButton>().item;
			Debug.Log("[screen] " + shownAs + ": " + friend.Name + " (district " + (friend.maxDistrict + 1) + ", tower " + (friend.maxTower + 1) + ", floor " + (friend.maxFloor + 1) + ")");
		}
	}
}
