// The online services' part of the scenes (see Scenes.cs): the persistent friend tracker with its
// loaders and savers (their URL fields are paths put after GAME_PROGRESS_URL), the Facebook state
// and the receipt verifier, in the first scene; and in the main menu the Facebook sign-in and
// sign-out buttons, the invite and share buttons, the leaderboards and the weekly crown, the funds
// screen with the gold and cash buttons, and the purchase result panels. Buttons whose PlayMaker
// graph calls a method on a click carry a PlayMakerFSM and the NGUI event proxy (Scenes.Menus.cs);
// the builder registers what the graph does. On the map, the camera's controller that starts the
// friends' loading and each district's grid of friend markers (Prefabs/OnlineMapFriend).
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

			// The map's friend marker (for the map's FriendProgress*Populator.uiPrefab): a friend
			// placed on the map is written to the log.
			GameObject mapFriend = (GameObject)Resources.Load("Prefabs/OnlineMapFriend");
			if (mapFriend.GetComponent<OnlineFriendShown>() == null)
			{
				mapFriend.AddComponent<OnlineFriendShown>().shownAs = "Map friend";
			}
		}

		// The map's friends: the map camera's controller starts the friends' loading when it is
		// enabled (its slerper follows the finger, which the camera's zooms move), and each
		// district's grid shows the friends whose furthest floor is in that district.
		static partial void AddMapOnline(GameObject root)
		{
			GameObject camera = new GameObject("Camera_Map");
			Transform finger = MenuChild(camera, "Finger").transform;
			camera.AddComponent<FrontendCameraSlerper>().fingerPoint = finger;
			FrontendMapCameraController controller = camera.AddComponent<FrontendMapCameraController>();
			controller.fingerObject = finger;
			camera.GetComponent<FrontendCameraSlerper>().cameraController = controller;

			GameObject uiPrefab = (GameObject)Resources.Load("Prefabs/OnlineMapFriend");
			GameObject uiSprite = (GameObject)Resources.Load("Prefabs/OnlineFriendSprite");
			foreach (DistrictParameters district in Resources.Load<GameParameters>("GameParams").Districts)
			{
				GameObject friends = MenuChild(root.transform.Find("Map/" + district.DistrictName).gameObject, "Grid_Friends");
				friends.AddComponent<UIGrid>();
				FriendProgressDistrictPopulator populator = friends.AddComponent<FriendProgressDistrictPopulator>();
				populator.uiPrefab = uiPrefab;
				populator.uiSprite = uiSprite;
				populator.districtID = district.Index;
			}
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
			OnlineClick<FrontendShareButton>(online, "Button_ShareTower", button => button.ShareTowerComplete());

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

		static void OnlinePopupOn(GameObject parent, string panel, string eventName)
		{
			GameObject popup = parent.transform.Find(panel).GetChild(0).gameObject;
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
