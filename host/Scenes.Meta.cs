// The meta game's part of the scenes (see Scenes.cs): the persistent objects it needs beside the
// managers prefab, the main menu's slot machine, stamina purchase, challenges, daily gifts and
// in-game message panels, and the floor's tutorial and challenge HUD pieces.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// Persistent: the local notifications that stamina and the slot machine schedule.
		static partial void AddMetaObjects()
		{
			Engine.AddTags("SlotMachineHandle");
			if (Object.FindObjectOfType(typeof(FrontendLocalNotificationManager)) == null)
			{
				GameObject notifications = new GameObject("FrontendLocalNotificationManager");
				notifications.AddComponent<PersistentLevel>();
				notifications.AddComponent<FrontendLocalNotificationManager>();
			}
		}

		static partial void AddMainMenuMeta(GameObject root)
		{
			if (Object.FindObjectOfType(typeof(NTInput)) == null)
			{
				new GameObject("NTInput").AddComponent<NTInput>();
			}
			MetaInGameMessaging(root);
			MetaSlotMachine(root);
			MetaStamina(root);
			MetaChallenges(root);
			MetaGifts(root);
		}

		// The floor's HUD pieces that the tutorial stages and the challenges report to; in endless,
		// the vending machines' perk shop.
		static partial void AddFloorMeta(GameObject root)
		{
			MetaTutorialHud(root);
			MetaChallengeNotifier(root);
			if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
			{
				MetaVendingShop(root);
			}
		}

		static GameObject MetaChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		static UILabel MetaLabel(GameObject parent, string name)
		{
			return MetaChild(parent, name).AddComponent<UILabel>();
		}

		// A panel the message templates hide: shown by IGMManager, closed by its graph when one of
		// its buttons is pressed (the buttons' own IGMButton answers the manager).
		static void MetaInGameMessaging(GameObject root)
		{
			GameObject guiRoot = MetaChild(root, "IGM_GUIRoot");
			guiRoot.AddComponent<IGMGUIRoot>();
			MetaMessagePanel(guiRoot, "Panel_IGM_Choice", IGMPanel.ButtonsType.YesNoChoice);
			MetaMessagePanel(guiRoot, "Panel_IGM_OK", IGMPanel.ButtonsType.OnlyOK);

			// The menu slides in; once it is in, the main menu counts as entered.
			GameObject trigger = MetaChild(root, "IGM_MainMenuTrigger");
			trigger.SetActive(false);
			trigger.AddComponent<IGMMenuTrigger>().whichMenu = IGMMenuTrigger.MenuTriggerEnum.MainMenu;
			TweenPosition intro = MetaChild(root, "MainMenu_Intro").AddComponent<TweenPosition>();
			intro.duration = 0.5f;
			intro.onFinished.Add(new EventDelegate(() => NGUITools.SetActive(trigger, true)));

			// The endless button enters the endless promotion's chain: a player who has no endless
			// rank yet is offered a run, and the yes loads it.
			GameObject promotion = MetaChild(root, "IGM_EndlessPromotion");
			PlayMakerFSM chain = promotion.AddComponent<PlayMakerFSM>();
			IGMEntryPoint entry = MetaChild(root, "Button_Endless").AddComponent<IGMEntryPoint>();
			entry.entryPointEventName = "PromptEndlessMode";
			entry.igmFsmObject = promotion;
			entry.delay = new FrontendDelayTriggerIgnoreTimescale();
			GameObject offer = MetaChild(promotion, "Panel_EndlessPromotion");
			offer.SetActive(false);
			IGMDisplayYesButton accept = MetaChild(offer, "Button_EndlessPromotion_YES").AddComponent<IGMDisplayYesButton>();
			accept.igmFsmObject = promotion;
			accept.delay = new FrontendDelayTriggerIgnoreTimescale();
			IGMDisplayNoButton decline = MetaChild(offer, "Button_EndlessPromotion_NO").AddComponent<IGMDisplayNoButton>();
			decline.igmFsmObject = promotion;
			decline.delay = new FrontendDelayTriggerIgnoreTimescale();
			IGMConditionEvent noRankYet = Resources.Load<IGMConditionEvent>("IGM/HasNeverBeenEndlessRank1");
			IGMActionEvent playEndless = Resources.Load<IGMActionEvent>("IGM/PromptEndlessMode");
			chain.On("PromptEndlessMode", () => NGUITools.SetActive(offer, noRankYet.Evaluate(promotion)));
			chain.On("DoYesAction", () =>
			{
				NGUITools.SetActive(offer, false);
				playEndless.Execute();
			});
			chain.On("DoNoAction", () => NGUITools.SetActive(offer, false));

			// Leaving a floor's reward screen asks for the floor's messages.
			Transform rewardDone = root.transform.Find("Panel_FloorComplete/Button_RewardDone");
			if (rewardDone != null)
			{
				FrontendRequestIGMButton request = rewardDone.gameObject.AddComponent<FrontendRequestIGMButton>();
				request.delay = new FrontendDelayTrigger();
				request.igmDelay = 0.5f;
			}
		}

		static void MetaMessagePanel(GameObject guiRoot, string name, IGMPanel.ButtonsType type)
		{
			GameObject panel = MetaChild(guiRoot, name);
			panel.SetActive(false);
			panel.AddComponent<UIPanel>();
			panel.AddComponent<IGMPanel>().panelType = type;
			PlayMakerFSM fsm = panel.AddComponent<PlayMakerFSM>();
			foreach (string close in new[] { "DoYesAction", "DoNoAction", "DoAction" })
			{
				fsm.On(close, () => NGUITools.SetActive(panel, false));
			}
			MetaLabel(panel, "Label_TITLE");
			MetaLabel(panel, "Label_MESSAGE");
			MetaChild(panel, "SPRITE_Portrait").AddComponent<UISprite>();
			if (type == IGMPanel.ButtonsType.YesNoChoice)
			{
				IGMDisplayYesButton yes = MetaMessageButton(panel, "Button_YES", "Label_YES").AddComponent<IGMDisplayYesButton>();
				yes.igmFsmObject = panel;
				yes.delay = new FrontendDelayTriggerIgnoreTimescale();
				IGMDisplayNoButton no = MetaMessageButton(panel, "Button_NO", "Label_NO").AddComponent<IGMDisplayNoButton>();
				no.igmFsmObject = panel;
				no.delay = new FrontendDelayTriggerIgnoreTimescale();
			}
			else
			{
				IGMDisplayButton ok = MetaMessageButton(panel, "Button_OK", "Label_OK").AddComponent<IGMDisplayButton>();
				ok.igmFsmObject = panel;
				ok.delay = new FrontendDelayTriggerIgnoreTimescale();
			}
		}

		static GameObject MetaMessageButton(GameObject panel, string name, string label)
		{
			GameObject button = MetaChild(panel, name);
			button.AddComponent<BoxCollider>();
			button.AddComponent<UIButton>();
			MetaLabel(button, label);
			return button;
		}

		// The slot machine: its menu button keeps the attempts; the screen it opens holds the
		// reels, the handle (pulled by a downward swipe over it) and the graph that pays a win
		// when the reels stop.
		static void MetaSlotMachine(GameObject root)
		{
			GameObject button = MetaChild(root, "Button_2_Slot_Machine");
			FrontendSlotButton slotButton = button.AddComponent<FrontendSlotButton>();
			FrontendPanelEnabling open = button.AddComponent<FrontendPanelEnabling>();

			GameObject screen = MetaChild(root, "Panel_SlotMachine");
			screen.SetActive(false);
			open.panel = screen;
			open.action = FrontendPanelEnabling.Action.Enable;

			GameObject camera = MetaChild(screen, "Camera_SlotMachine");
			Camera guiCamera = camera.AddComponent<Camera>();
			guiCamera.orthographic = true;
			guiCamera.orthographicSize = 1f;
			camera.transform.position = new Vector3(0f, 0f, -10f);

			PlayMakerFSM fsm = screen.AddComponent<PlayMakerFSM>();
			FrontendSlotMachine machine = screen.AddComponent<FrontendSlotMachine>();
			machine.fsm = fsm;
			machine.slotButton = slotButton;
			machine.slotReelPrefab = Resources.Load<GameObject>("Prefabs/SlotReel").GetComponent<FrontendSlotReel>();
			machine.slotReelAnchorA = MetaChild(screen, "Anchor_ReelA").transform;
			machine.slotReelAnchorB = MetaChild(screen, "Anchor_ReelB").transform;
			machine.slotReelAnchorC = MetaChild(screen, "Anchor_ReelC").transform;
			fsm.On("SpinEnded", () =>
			{
				if (machine.ResultWinSetIndex >= 0)
				{
					machine.GiveReward();
				}
			});
			// The screen's opening slide: once shown, the machine counts as opened.
			TweenPosition slide = screen.AddComponent<TweenPosition>();
			slide.duration = 0.25f;
			slide.onFinished.Add(new EventDelegate(machine.SlotMachineOpen));

			GameObject handle = MetaChild(screen, "SlotMachineHandle");
			handle.tag = "SlotMachineHandle";
			handle.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
			handle.AddComponent<AudioSource>();
			AnimationClip pull = new AnimationClip();
			pull.name = "SlotHandle_Pull";
			pull.length = 1f;
			handle.AddComponent<Animation>().clip = pull;
			FrontendSlotHandle slotHandle = handle.AddComponent<FrontendSlotHandle>();
			slotHandle.handle = handle.transform;
			slotHandle.bar = handle.transform;
			slotHandle.frontendSlotMachine = machine;
			slotHandle.guiCamera = guiCamera;
		}

		// The fight button's graph asks whether there is stamina enough: if so the latest floor
		// loads, if not the stamina panel opens, where ten stamina can be bought for the
		// catalogue's price.
		static void MetaStamina(GameObject root)
		{
			GameObject failPanel = MetaChild(root, "Panel_StaminaFail");
			failPanel.SetActive(false);
			UIPanel failPanelWidget = failPanel.AddComponent<UIPanel>();
			PlayMakerFSM purchase = failPanel.AddComponent<PlayMakerFSM>();
			purchase.On("StaminaPurchaseSuccessful", () => NGUITools.SetActive(failPanel, false));
			FrontendTenStaminaBuyButton buy = MetaChild(failPanel, "Button_BuyTenStamina").AddComponent<FrontendTenStaminaBuyButton>();
			buy.delay = new FrontendDelayTrigger();
			buy.fsm = purchase;

			GameObject fight = MetaChild(root, "Button_Fight");
			FrontendStaminaChecker checker = fight.AddComponent<FrontendStaminaChecker>();
			GameObject load = MetaChild(fight, "Loader");
			load.AddComponent<FrontendLoadLatestLevel>();
			PlayMakerFSM graph = fight.AddComponent<PlayMakerFSM>();
			fight.AddComponent<MenuNguiEvents>().fsm = graph;
			graph.On(MenuNguiEvents.ClickEvent, () =>
			{
				if (checker.HasEnoughStamina)
				{
					load.SendMessage("OnClick");
				}
				else
				{
					SingletonBehaviour<StaminaBridge>.Instance.SetStaminaFailPanel(failPanelWidget);
					NGUITools.SetActive(failPanel, true);
				}
			});

			// The debug panel: count the first twenty minutes as played, earn gold.
			GameObject debug = MetaChild(root, "Panel_Debug");
			MetaChild(debug, "Button_Debug_CompleteUX").AddComponent<FrontendDebugCompleteUX>();
			FrontendEarnMoney earnGold = MetaChild(debug, "Button_Debug_EarnGold").AddComponent<FrontendEarnMoney>();
			earnGold.moneyType = FrontendEarnMoney.MoneyType.Gold;
		}

		// The challenges screen (its jump button is the menu's): three slots, each with its
		// description, title, reward, progress and claim button.
		static void MetaChallenges(GameObject root)
		{
			GameObject screen = MetaChild(root, "Panel_Challenges");
			screen.SetActive(false);
			FrontendChallengeMediator mediator = screen.AddComponent<FrontendChallengeMediator>();
			HUDChallengeDetailsMenu menu = screen.AddComponent<HUDChallengeDetailsMenu>();
			menu.DescriptionLabels = new UILabel[3];
			menu.TitleLabels = new UILabel[3];
			menu.RewardLabels = new UILabel[3];
			menu.progressBars = new HUDChallengeProgressBar[3];
			menu.claimButtons = new FrontendChallengeClaimButton[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject slot = MetaChild(screen, "Challenge_" + (i + 1));
				menu.DescriptionLabels[i] = MetaLabel(slot, "Label_Description");
				menu.TitleLabels[i] = MetaLabel(slot, "Label_Title");
				menu.RewardLabels[i] = MetaLabel(slot, "Label_Reward");
				HUDChallengeProgressBar bar = MetaChild(slot, "ProgressBar").AddComponent<HUDChallengeProgressBar>();
				bar.progressLabel = MetaLabel(bar.gameObject, "Label_Progress");
				bar.progressBar = MetaChild(bar.gameObject, "Sprite_Fill").AddComponent<UISprite>();
				menu.progressBars[i] = bar;
				GameObject claim = MetaChild(slot, "Button_ClaimChallenge_" + (i + 1));
				claim.AddComponent<BoxCollider>();
				claim.AddComponent<UIButton>();
				FrontendChallengeClaimButton claimButton = claim.AddComponent<FrontendChallengeClaimButton>();
				claimButton.mediator = mediator;
				claimButton.delay = new FrontendDelayTrigger();
				claimButton.collectLabel = MetaLabel(claim, "Label_Collect");
				menu.claimButtons[i] = claimButton;
			}
		}

		// The daily gifts screen, opened from its jump button: what each of the three gifts is,
		// whether it waits, and its collect button (the graph shows the outcome of a claim); and the
		// friends, each row with a button that sends the friend today's gift.
		static void MetaGifts(GameObject root)
		{
			GameObject screen = MetaChild(root, "Panel_DailyGifts");
			screen.SetActive(false);
			FrontendPanelEnabling open = MetaChild(root, "Button_JumpToGifts").AddComponent<FrontendPanelEnabling>();
			open.panel = screen;
			open.action = FrontendPanelEnabling.Action.Enable;
			GiftDetailsContainer details = screen.AddComponent<GiftDetailsContainer>();
			details.fsm = screen.AddComponent<PlayMakerFSM>();
			for (int i = 0; i < 3; i++)
			{
				GameObject button = MetaChild(screen, "Button_CollectGift_" + (i + 1));
				GiftCollectButton collect = button.AddComponent<GiftCollectButton>();
				collect.delay = new FrontendDelayTrigger();
				collect.giftIndex = i;
			}

			GameObject scroll = MetaChild(screen, "Scroll_GiftFriends");
			scroll.AddComponent<UIPanel>();
			scroll.AddComponent<UIDraggablePanel>();
			GameObject grid = MetaChild(scroll, "Grid_GiftFriends");
			grid.AddComponent<UIGrid>().cellWidth = 100f;
			FriendProgressGlobalPopulator friends = grid.AddComponent<FriendProgressGlobalPopulator>();
			friends.uiPrefab = Resources.Load<GameObject>("Prefabs/GiftFriendRow");
			UIAtlas atlas = MetaChild(screen, "Atlas_Friends").AddComponent<UIAtlas>();
			atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
			UISprite avatar = MetaChild(screen, "Sprite_FriendTemplate").AddComponent<UISprite>();
			avatar.atlas = atlas;
			friends.uiSprite = avatar.gameObject;
			screen.AddComponent<MetaGiftFriendsGraph>().populator = friends;
		}

		// The tutorial's prompts: eight swipe arrows with their texts, two tap hints, the weapon
		// and pickup labels.
		static void MetaTutorialHud(GameObject root)
		{
			GameObject hud = MetaChild(root, "HUD_Tutorial");
			HUDTutorialVisibility visibility = hud.AddComponent<HUDTutorialVisibility>();
			visibility.tutorialLabels = new List<GameObject>();
			visibility.tutorialText = new List<GameObject>();
			visibility.tapText = new List<GameObject>();
			foreach (string direction in System.Enum.GetNames(typeof(HUDTutorialVisibility.Direction)))
			{
				visibility.tutorialLabels.Add(MetaChild(hud, "Arrow_" + direction));
				visibility.tutorialText.Add(MetaChild(hud, "Label_Swipe" + direction));
			}
			visibility.tapText.Add(MetaChild(hud, "Label_TapRight"));
			visibility.tapText.Add(MetaChild(hud, "Label_TapLeft"));
			visibility.gunLabel = MetaChild(hud, "Label_Gun");
			visibility.pickupLabel = MetaChild(hud, "Label_Pickup");
			visibility.tapFxPrefab = Resources.Load<GameObject>("Prefabs/TutorialTapFx");
			visibility.slowTapFxPrefab = visibility.tapFxPrefab;
		}

		// The perk shop a lit vending machine opens when it is tapped: one buy button for each perk
		// the machines sell, and the button that closes the shop.
		static void MetaVendingShop(GameObject root)
		{
			if (Object.FindObjectOfType(typeof(NTInput)) == null)
			{
				new GameObject("NTInput").AddComponent<NTInput>();
			}
			GameObject shop = MetaChild(root, "Panel_VendingPerks");
			shop.SetActive(false);
			shop.AddComponent<FrontendEndlessPerksSentry>();
			PlayMakerFSM graph = shop.AddComponent<PlayMakerFSM>();
			int perks = CustomisationMapData.GetPersistentInstance().GetAllEndlessPerks().Count;
			for (int i = 0; i < perks; i++)
			{
				GameObject item = MetaChild(shop, "Perk_" + (i + 1));
				FrontendEndlessPerk perk = item.AddComponent<FrontendEndlessPerk>();
				FrontendEndlessPerkPurchaseButton buy = MetaChild(item, "Button_BuyVendingPerk_" + (i + 1)).AddComponent<FrontendEndlessPerkPurchaseButton>();
				buy.fsm = graph;
				perk.purchaseButton = buy;
				perk.PerkIndex = i;
			}
			FrontendEndlessPerksSentry sentry = shop.GetComponent<FrontendEndlessPerksSentry>();
			GameObject close = MetaChild(shop, "Button_CloseVendingPerks");
			close.AddComponent<MenuNguiEvents>().fsm = graph;
			graph.On(MenuNguiEvents.ClickEvent, () =>
			{
				sentry.SendMessage("DoPerksLoadout");
				sentry.DoMenuExit();
				NGUITools.SetActive(shop, false);
				SingletonBehaviour<LevelManager>.Instance.SetPaused(false);
			});
			root.AddComponent<MetaVendingMachinesGraph>().shop = shop;
		}

		// The pop-up that slides in when a challenge moves on during a floor.
		static void MetaChallengeNotifier(GameObject root)
		{
			GameObject hud = MetaChild(root, "HUD_ChallengeNotifier");
			HUDChallengeNotifier notifier = hud.AddComponent<HUDChallengeNotifier>();
			GameObject popup = MetaChild(hud, "Popup_Challenge");
			popup.SetActive(false);
			ChallengeTweener tweener = new ChallengeTweener();
			tweener.tweener = popup.AddComponent<TweenPosition>();
			tweener.tweener.duration = 0.3f;
			tweener.tweener.enabled = false;
			tweener.WaitDelay = 2f;
			HUDChallengeProgressBar bar = MetaChild(popup, "ProgressBar").AddComponent<HUDChallengeProgressBar>();
			bar.progressLabel = MetaLabel(bar.gameObject, "Label_Progress");
			bar.progressBar = MetaChild(bar.gameObject, "Sprite_Fill").AddComponent<UISprite>();
			tweener.progressBar = bar;
			tweener.titleLabel = MetaLabel(popup, "Label_Title");
			notifier.tweeners = new[] { tweener };
		}
	}

	// The gifts screen's graph: each time it opens, once the friends have loaded, it lists them.
	public sealed class MetaGiftFriendsGraph : MonoBehaviour
	{
		public FriendProgressGlobalPopulator populator;

		bool populated;

		void OnEnable()
		{
			populated = false;
		}

		void Update()
		{
			FriendTrackerProxy tracker = SingletonBehaviour<FriendTrackerProxy>.Instance;
			if (populated || !tracker.AreAllFriendsLoaded())
			{
				return;
			}
			populated = true;
			populator.RemoveAll();
			foreach (FriendProgressItem friend in tracker.FriendList())
			{
				populator.DisplayFriend(friend);
			}
		}
	}

	// The vending machines' graph: a tap on a lit machine (the manager sends it OnClick) pauses
	// the run and opens the perk shop; closing the shop applies the perks bought and resumes.
	public sealed class MetaVendingMachinesGraph : MonoBehaviour
	{
		public GameObject shop;

		void Update()
		{
			foreach (VendingMachine machine in FindObjectsOfType(typeof(VendingMachine)))
			{
				if (machine.GetComponent<MetaVendingMachineTap>() == null)
				{
					machine.gameObject.AddComponent<MetaVendingMachineTap>().shop = shop;
				}
			}
		}
	}

	public sealed class MetaVendingMachineTap : MonoBehaviour
	{
		public GameObject shop;

		void OnClick()
		{
			SingletonBehaviour<LevelManager>.Instance.SetPaused(true);
			NGUITools.SetActive(shop, true);
		}
	}

	// A friend row's gift button graph: it sends the gift while the friend can still be gifted today.
	public sealed class MetaSendGiftGraph : MonoBehaviour
	{
		void OnClick()
		{
			FriendProgressButton row = transform.parent.GetComponent<FriendProgressButton>();
			if (row.reference_CanGiftFriend)
			{
				row.SendGiftToThisFriend();
			}
		}
	}
}
