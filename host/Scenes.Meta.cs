// The meta game's part of the scenes (see Scenes.cs): the persistent objects it needs beside the
// managers prefab, the main menu's slot machine, stamina bar and purchase, challenges, daily gifts,
// notifications and in-game messages (the message graph of IGM/Messages and its panels), and the
// floor's tutorial, challenge and attack-challenge pieces.
using System.Collections.Generic;
using System.Linq;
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
			MetaTutorialButtons(root);
			MetaSlotMachine(root);
			MetaStamina(root);
			MetaChallenges(root);
			MetaGifts(root);
			MetaNotifications(root);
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
			else
			{
				MetaAttackChallenges(root);
			}
		}

		static UILabel MetaLabel(GameObject parent, string name)
		{
			return LevelChild(parent, name).AddComponent<UILabel>();
		}

		// A panel the message templates hide: shown by IGMManager, closed by its graph when one of
		// its buttons is pressed (the buttons' own IGMButton answers the manager).
		static void MetaInGameMessaging(GameObject root)
		{
			GameObject guiRoot = LevelChild(root, "IGM_GUIRoot");
			guiRoot.AddComponent<IGMGUIRoot>();
			MetaMessagePanel(guiRoot, "Panel_IGM_Choice", IGMPanel.ButtonsType.YesNoChoice);
			MetaMessagePanel(guiRoot, "Panel_IGM_OK", IGMPanel.ButtonsType.OnlyOK);

			// The menu slides in; once it is in, the main menu counts as entered.
			GameObject trigger = LevelChild(root, "IGM_MainMenuTrigger");
			trigger.SetActive(false);
			trigger.AddComponent<IGMMenuTrigger>().whichMenu = IGMMenuTrigger.MenuTriggerEnum.MainMenu;
			TweenPosition intro = LevelChild(root, "MainMenu_Intro").AddComponent<TweenPosition>();
			intro.duration = 0.5f;
			intro.onFinished.Add(new EventDelegate(() => NGUITools.SetActive(trigger, true)));

			// The endless button enters the endless promotion's chain: a player who has no endless
			// rank yet is offered a run, and the yes loads it.
			GameObject promotion = LevelChild(root, "IGM_EndlessPromotion");
			PlayMakerFSM chain = promotion.AddComponent<PlayMakerFSM>();
			IGMEntryPoint entry = LevelChild(root, "Button_Endless").AddComponent<IGMEntryPoint>();
			entry.entryPointEventName = "PromptEndlessMode";
			entry.igmFsmObject = promotion;
			entry.delay = new FrontendDelayTriggerIgnoreTimescale();
			GameObject offer = LevelChild(promotion, "Panel_EndlessPromotion");
			offer.SetActive(false);
			MetaAnswers(LevelChild(offer, "Button_EndlessPromotion_YES"), LevelChild(offer, "Button_EndlessPromotion_NO"), promotion);
			IGMConditionEvent noRankYet = Resources.Load<IGMConditionEvent>("IGM/HasNeverBeenEndlessRank1");
			IGMActionEvent playEndless = Resources.Load<IGMActionEvent>("IGM/PromptEndlessMode");
			chain.On("PromptEndlessMode", () => NGUITools.SetActive(offer, noRankYet.Evaluate(promotion)));
			chain.On("DoYesAction", () =>
			{
				NGUITools.SetActive(offer, false);
				playEndless.Execute();
			});
			chain.On("DoNoAction", () => NGUITools.SetActive(offer, false));

			// The message graph of IGM/Messages, with its panel.
			GameObject messages = (GameObject)Object.Instantiate(Resources.Load("IGM/Messages"));
			messages.name = "IGM_Messages";
			messages.transform.parent = root.transform;
			MetaMessageGraph graph = messages.GetComponent<MetaMessageGraph>();
			graph.messagePanel = MetaMessagePopup(root, messages);
			PlayMakerFSM messageGraph = messages.GetComponent<PlayMakerFSM>();
			intro.onFinished.Add(new EventDelegate(() => messageGraph.Fsm.Event("MainMenuEntry")));

			// Each shop's jump button enters the shop's messages, and each shop's panel, as it opens,
			// tells the message manager that its menu was entered.
			MetaEntryPoint(root, "Button_JumpToWeapons", "WeaponsMenuEntry", messages);
			MetaEntryPoint(root, "Button_JumpToGear", "GearsMenuEntry", messages);
			MetaEntryPoint(root, "Button_JumpToClothing", "GearsMenuEntry", messages);
			MetaEntryPoint(root, "Button_JumpToTattoos", "GearsMenuEntry", messages);
			MetaEntryPoint(root, "Button_JumpToDojo", "DojoMenuEntry", messages);
			MetaEntryPoint(root, "Button_JumpToSupplies", "SuppliesMenuEntry", messages);
			MetaMenuTrigger(root, "Panel_Weapons", IGMMenuTrigger.MenuTriggerEnum.WeaponsMenu);
			MetaMenuTrigger(root, "Panel_Gear", IGMMenuTrigger.MenuTriggerEnum.GearsMenu);
			MetaMenuTrigger(root, "DojoRoot/Panel_Dojo", IGMMenuTrigger.MenuTriggerEnum.DojoMenu);
			MetaMenuTrigger(root, "Panel_Supplies", IGMMenuTrigger.MenuTriggerEnum.SuppliesMenu);

			// Leaving a floor's reward screen asks for the floor's messages, of the manager and then
			// of the graph, which shows none while the manager's is up.
			Transform rewardDone = root.transform.Find("Panel_FloorComplete/Button_RewardDone");
			if (rewardDone != null)
			{
				FrontendRequestIGMButton request = rewardDone.gameObject.AddComponent<FrontendRequestIGMButton>();
				request.delay = new FrontendDelayTrigger();
				request.igmDelay = 0.5f;
				IGMEntryPoint floorComplete = MetaEntryPoint(root, "Panel_FloorComplete/Button_RewardDone", "FloorComplete", messages);
				floorComplete.delay.time = 1f;
			}
		}

		static IGMEntryPoint MetaEntryPoint(GameObject root, string button, string entry, GameObject graph)
		{
			IGMEntryPoint entryPoint = root.transform.Find(button).gameObject.AddComponent<IGMEntryPoint>();
			entryPoint.entryPointEventName = entry;
			entryPoint.igmFsmObject = graph;
			entryPoint.delay = new FrontendDelayTriggerIgnoreTimescale();
			return entryPoint;
		}

		static void MetaMenuTrigger(GameObject root, string panel, IGMMenuTrigger.MenuTriggerEnum menu)
		{
			LevelChild(root.transform.Find(panel).gameObject, "IGM_MenuTrigger").AddComponent<IGMMenuTrigger>().whichMenu = menu;
		}

		// The graph's message panel: its text (written to the log as it shows) and its yes and no,
		// which answer the graph (they take clicks only, so that a message left open does not catch
		// the swipes meant for the screen behind it).
		static GameObject MetaMessagePopup(GameObject root, GameObject graph)
		{
			GameObject panel = LevelChild(root, "Panel_IGM_Message");
			panel.SetActive(false);
			panel.AddComponent<UIPanel>();
			panel.AddComponent<IGMPanel>().panelType = IGMPanel.ButtonsType.YesNoChoice;
			MetaLabel(panel, "Label_MESSAGE").gameObject.AddComponent<MenuShownOnScreen>().shownAs = panel.name;
			MetaAnswers(MetaPopupButton(panel, "Button_Message_YES"), MetaPopupButton(panel, "Button_Message_NO"), graph);
			return panel;
		}

		// A message's yes and no buttons: each sends its answer to the message's graph.
		static void MetaAnswers(GameObject yes, GameObject no, GameObject graph)
		{
			IGMDisplayYesButton accept = yes.AddComponent<IGMDisplayYesButton>();
			accept.igmFsmObject = graph;
			accept.delay = new FrontendDelayTriggerIgnoreTimescale();
			IGMDisplayNoButton decline = no.AddComponent<IGMDisplayNoButton>();
			decline.igmFsmObject = graph;
			decline.delay = new FrontendDelayTriggerIgnoreTimescale();
		}

		static GameObject MetaPopupButton(GameObject panel, string name)
		{
			GameObject button = LevelChild(panel, name);
			button.AddComponent<UIButton>();
			return button;
		}

		// The tutorial's ways into the shops, which its messages press: the weapon tutorial opens
		// the weapons shop on the default weapon and, once that weapon is bought (or cannot be),
		// shows its done panel; the dojo tutorial opens the dojo and makes sure the first attack
		// upgrade can be paid for.
		static void MetaTutorialButtons(GameObject root)
		{
			GameObject weaponTutorial = LevelChild(root, "Button_JumpToWeaponTutorial");
			FrontendWeaponsPurchaseTutorialTrigger trigger = weaponTutorial.AddComponent<FrontendWeaponsPurchaseTutorialTrigger>();
			// The shop opens a moment after the press, once the trigger has handed the mediator the
			// done panel's button, so that the shop's rows take the tutorial up as they are filled.
			FrontendArbitaryButtonRedirect toWeapons = weaponTutorial.AddComponent<FrontendArbitaryButtonRedirect>();
			toWeapons.redirectTarget = root.transform.Find("Button_JumpToWeapons").gameObject;
			toWeapons.delay = new FrontendDelayTrigger { time = 0.1f };
			// The done panel is the tutorial's message panel: it tells the message manager as it
			// shows, a tap takes it away, and its closing moves the tutorial on.
			GameObject done = LevelChild(root, "Panel_WeaponTutorialDone");
			done.SetActive(false);
			done.AddComponent<MenuShownOnScreen>().shownAs = "Panel_WeaponTutorialDone";
			done.AddComponent<IGMTutorialPanel>();
			done.AddComponent<DestroyOnClick>();
			FrontendPanelEnabling showDone = LevelChild(weaponTutorial, "WeaponTutorialDone").AddComponent<FrontendPanelEnabling>();
			showDone.panel = done;
			showDone.action = FrontendPanelEnabling.Action.Enable;
			trigger.onWeaponPurchaseTrigger = showDone.gameObject;

			GameObject dojoTutorial = LevelChild(root, "Button_JumpToDojoTutorial");
			dojoTutorial.AddComponent<FrontendDojoPurchaseTutorialTrigger>();
			dojoTutorial.AddComponent<FrontendDojoEnableButton>().delay = new FrontendDelayTrigger();
		}

		static void MetaMessagePanel(GameObject guiRoot, string name, IGMPanel.ButtonsType type)
		{
			GameObject panel = LevelChild(guiRoot, name);
			panel.SetActive(false);
			panel.AddComponent<UIPanel>();
			panel.AddComponent<IGMPanel>().panelType = type;
			PlayMakerFSM fsm = panel.AddComponent<PlayMakerFSM>();
			foreach (string close in new[] { "DoYesAction", "DoNoAction", "DoAction" })
			{
				fsm.On(close, () => NGUITools.SetActive(panel, false));
			}
			MetaLabel(panel, "Label_TITLE");
			MetaLabel(panel, "Label_MESSAGE").gameObject.AddComponent<MenuShownOnScreen>().shownAs = name;
			LevelChild(panel, "SPRITE_Portrait").AddComponent<UISprite>();
			if (type == IGMPanel.ButtonsType.YesNoChoice)
			{
				MetaAnswers(MetaMessageButton(panel, "Button_YES", "Label_YES"), MetaMessageButton(panel, "Button_NO", "Label_NO"), panel);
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
			GameObject button = LevelChild(panel, name);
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
			GameObject button = LevelChild(root, "Button_2_Slot_Machine");
			FrontendSlotButton slotButton = button.AddComponent<FrontendSlotButton>();
			FrontendPanelEnabling open = button.AddComponent<FrontendPanelEnabling>();

			GameObject screen = LevelChild(root, "Panel_SlotMachine");
			screen.SetActive(false);
			open.panel = screen;
			open.action = FrontendPanelEnabling.Action.Enable;

			GameObject camera = LevelChild(screen, "Camera_SlotMachine");
			Camera guiCamera = camera.AddComponent<Camera>();
			guiCamera.orthographic = true;
			guiCamera.orthographicSize = 1f;
			camera.transform.position = new Vector3(0f, 0f, -10f);

			PlayMakerFSM fsm = screen.AddComponent<PlayMakerFSM>();
			FrontendSlotMachine machine = screen.AddComponent<FrontendSlotMachine>();
			machine.fsm = fsm;
			machine.slotButton = slotButton;
			machine.slotReelPrefab = Resources.Load<GameObject>("Prefabs/SlotReel").GetComponent<FrontendSlotReel>();
			machine.slotReelAnchorA = LevelChild(screen, "Anchor_ReelA").transform;
			machine.slotReelAnchorB = LevelChild(screen, "Anchor_ReelB").transform;
			machine.slotReelAnchorC = LevelChild(screen, "Anchor_ReelC").transform;
			fsm.On("SpinEnded", () =>
			{
				if (machine.ResultWinSetIndex >= 0)
				{
					Debug.Log("[screen] Label_SlotWin: " + (machine.ResultTypeOfCurrency == 1 ? "[FFFFFF]^[-][FBC321]" : "[FFFFFF]{[-][D8D4D5]") + machine.ResultDisplayString);
					machine.GiveReward();
				}
			});
			// The screen's opening slide, played each time it opens: once shown, the machine counts
			// as opened; closing the screen closes the machine.
			TweenPosition slide = screen.AddComponent<TweenPosition>();
			slide.duration = 0.25f;
			slide.onFinished.Add(new EventDelegate(machine.SlotMachineOpen));
			MenuGraphStart opening = screen.AddComponent<MenuGraphStart>();
			opening.entered = () =>
			{
				slide.Reset();
				slide.Play(true);
			};
			opening.left = machine.SlotMachineClose;
			// An attempt bought with coins.
			GameObject buyAttempt = LevelChild(screen, "Button_BuySlotAttempt");
			PlayMakerFSM buyGraph = buyAttempt.AddComponent<PlayMakerFSM>();
			buyAttempt.AddComponent<MenuNguiEvents>().fsm = buyGraph;
			buyGraph.On(MenuNguiEvents.ClickEvent, machine.AddAttempt);

			GameObject handle = LevelChild(screen, "SlotMachineHandle");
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

			// The pay table: what each win set pays, as the screen first shows.
			GameObject payTable = LevelChild(screen, "PayTable");
			for (int i = 0; i < CustomisationMgr.GetFromCustomisationCentral().allSlotMachineWinSets.Count; i++)
			{
				GameObject row = LevelChild(payTable, "WinSet_" + (i + 1));
				FrontendSlotWinSet winSet = row.AddComponent<FrontendSlotWinSet>();
				winSet.slotButton = slotButton;
				winSet.SetIndex = i;
				UILabel pays = MetaLabel(row, "Label_Pays");
				pays.gameObject.AddComponent<MenuShownOnScreen>().shownAs = row.name;
				row.AddComponent<FsmStartState>().Enter = () => pays.text = winSet.DisplayString;
			}
		}

		// The fight button's graph asks whether there is stamina enough: if so the latest floor
		// loads, if not the stamina panel opens, where ten stamina can be bought for the
		// catalogue's price, or a stamina supply. The button commits the fight on the stamina bar.
		static void MetaStamina(GameObject root)
		{
			GameObject failPanel = LevelChild(root, "Panel_StaminaFail");
			failPanel.SetActive(false);
			failPanel.AddComponent<MenuShownOnScreen>().shownAs = failPanel.name;
			UIPanel failPanelWidget = failPanel.AddComponent<UIPanel>();
			PlayMakerFSM purchase = failPanel.AddComponent<PlayMakerFSM>();
			purchase.On("StaminaPurchaseSuccessful", () => NGUITools.SetActive(failPanel, false));
			FrontendTenStaminaBuyButton buy = LevelChild(failPanel, "Button_BuyTenStamina").AddComponent<FrontendTenStaminaBuyButton>();
			buy.delay = new FrontendDelayTrigger();
			buy.fsm = purchase;
			MetaLabel(buy.gameObject, "Label_TenStaminaPrice").gameObject.AddComponent<FrontendTenStaminaPriceLabel>();

			// The supplies that refill stamina, each with its buy button.
			purchase.On("OnPurchaseSucceeded", () => NGUITools.SetActive(failPanel, false));
			CustomisationMgr catalogue = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.ConsumableGroup staminaPerks = catalogue.allConsumableGroups.First(group => group.effect == CustomisationMgr.ConsumedEffect.Stamina);
			for (int i = 0; i < staminaPerks.consumables.Count; i++)
			{
				GameObject item = LevelChild(failPanel, "StaminaPerk_" + (i + 1));
				FrontendStaminaPerk perk = item.AddComponent<FrontendStaminaPerk>();
				FrontendPurchaseButton perkButton = LevelChild(item, "Button_BuyStaminaPerk_" + (i + 1)).AddComponent<FrontendPurchaseButton>();
				perkButton.fsm = purchase;
				perk.purchaseButton = perkButton;
				perk.SetItemIndex = i;
			}

			// The stamina bar: the count, the time to the next point (its updater keeps the
			// regeneration going while the menu shows), and the fill, which drops a point's particle
			// for each point the fight button commits.
			GameObject bar = LevelChild(root, "StaminaBar");
			bar.AddComponent<StaminaUpdater>();
			UILabel count = MetaLabel(bar, "Label_Stamina");
			count.gameObject.AddComponent<StaminaLabel>();
			count.gameObject.AddComponent<MenuShownOnScreen>().shownAs = "Label_Stamina";
			MetaLabel(bar, "Label_StaminaTimer").gameObject.AddComponent<StaminaRegenTimeRemainingLabel>().forGameMode = Mode.Story;
			GameObject fill = LevelChild(bar, "Sprite_StaminaFill");
			fill.AddComponent<UISprite>();
			FrontendStaminaLoss loss = fill.AddComponent<FrontendStaminaLoss>();
			loss.forGameMode = Mode.Story;
			loss.staminaLossParticles = new ParticleSystem[SingletonBehaviour<StaminaBridge>.Instance.GetMaxStamina(Mode.Story)];
			for (int i = 0; i < loss.staminaLossParticles.Length; i++)
			{
				loss.staminaLossParticles[i] = LevelChild(fill, "Particles_Point" + (i + 1)).AddComponent<ParticleSystem>();
			}

			GameObject fight = LevelChild(root, "Button_Fight");
			fight.AddComponent<FrontendCommitToLevelButton>().staminaEffects = loss;
			fight.AddComponent<FrontendStaminaFailContainer>().staminaFailPanel = failPanel;
			FrontendStaminaChecker checker = fight.AddComponent<FrontendStaminaChecker>();
			GameObject load = LevelChild(fight, "Loader");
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

			// The debug panel: count the first twenty minutes as played, earn gold or coins.
			GameObject debug = LevelChild(root, "Panel_Debug");
			LevelChild(debug, "Button_Debug_CompleteUX").AddComponent<FrontendDebugCompleteUX>();
			FrontendEarnMoney earnGold = LevelChild(debug, "Button_Debug_EarnGold").AddComponent<FrontendEarnMoney>();
			earnGold.moneyType = FrontendEarnMoney.MoneyType.Gold;
			LevelChild(debug, "Button_Debug_EarnCoins").AddComponent<FrontendEarnMoney>().moneyType = FrontendEarnMoney.MoneyType.Coin;
		}

		// The challenges screen (its jump button is the menu's): three slots, each with its
		// description, title, reward, progress and claim button.
		static void MetaChallenges(GameObject root)
		{
			GameObject screen = LevelChild(root, "Panel_Challenges");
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
				GameObject slot = LevelChild(screen, "Challenge_" + (i + 1));
				menu.DescriptionLabels[i] = MetaLabel(slot, "Label_Description");
				menu.TitleLabels[i] = MetaLabel(slot, "Label_Title");
				menu.RewardLabels[i] = MetaLabel(slot, "Label_Reward");
				menu.progressBars[i] = ObjectivesProgressBar<HUDChallengeProgressBar>(slot);
				GameObject claim = LevelChild(slot, "Button_ClaimChallenge_" + (i + 1));
				claim.AddComponent<BoxCollider>();
				claim.AddComponent<UIButton>();
				FrontendChallengeClaimButton claimButton = claim.AddComponent<FrontendChallengeClaimButton>();
				claimButton.mediator = mediator;
				claimButton.delay = new FrontendDelayTrigger();
				claimButton.collectLabel = MetaLabel(claim, "Label_Collect");
				menu.claimButtons[i] = claimButton;
			}
			// Playing the current challenge set: the next floor starts in challenge mode.
			LevelChild(screen, "Button_ChallengeMode").AddComponent<FrontendChallengeModeRequestButton>();

			// The menu's badge: how many completed challenges wait to be claimed.
			GameObject badge = LevelChild(root, "Badge_Challenges");
			FrontendChallengeNotification notification = badge.AddComponent<FrontendChallengeNotification>();
			notification.NotificationObject = LevelChild(badge, "Sprite_Badge");
			notification.NotificationLabel = MetaLabel(notification.NotificationObject, "Label_Count");
		}

		// The daily gifts screen, opened from its jump button: what each of the three gifts is,
		// whether it waits, and its collect button (the graph shows the outcome of a claim); and the
		// friends, each row with a button that sends the friend today's gift.
		static void MetaGifts(GameObject root)
		{
			GameObject screen = LevelChild(root, "Panel_DailyGifts");
			screen.SetActive(false);
			FrontendPanelEnabling open = LevelChild(root, "Button_JumpToGifts").AddComponent<FrontendPanelEnabling>();
			open.panel = screen;
			open.action = FrontendPanelEnabling.Action.Enable;
			GiftDetailsContainer details = screen.AddComponent<GiftDetailsContainer>();
			details.fsm = screen.AddComponent<PlayMakerFSM>();
			MetaGiftsGraph graph = screen.AddComponent<MetaGiftsGraph>();
			graph.collectButtons = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject button = LevelChild(screen, "Button_CollectGift_" + (i + 1));
				GiftCollectButton collect = button.AddComponent<GiftCollectButton>();
				collect.delay = new FrontendDelayTrigger();
				collect.giftIndex = i;
				graph.collectButtons[i] = button;
			}

			GameObject scroll = LevelChild(screen, "Scroll_GiftFriends");
			scroll.AddComponent<UIPanel>();
			scroll.AddComponent<UIDraggablePanel>();
			GameObject grid = LevelChild(scroll, "Grid_GiftFriends");
			grid.AddComponent<UIGrid>().cellWidth = 100f;
			FriendProgressGlobalPopulator friends = grid.AddComponent<FriendProgressGlobalPopulator>();
			friends.uiPrefab = Resources.Load<GameObject>("Prefabs/GiftFriendRow");
			UIAtlas atlas = LevelChild(screen, "Atlas_Friends").AddComponent<UIAtlas>();
			atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
			UISprite avatar = LevelChild(screen, "Sprite_FriendTemplate").AddComponent<UISprite>();
			avatar.atlas = atlas;
			friends.uiSprite = avatar.gameObject;
			graph.populator = friends;
		}

		// The menu's notifications: the queue that shows a level-up at a time (the level-up panel's
		// button tells it the panel was dismissed); the endless mode's badge on the endless button,
		// shown once the first twenty minutes are played and before any endless run, whose button
		// suggests endless mode on the map (not while the tutorial's towers are being played) and
		// reports its first press to analytics; and the time left until the weekly crown is
		// awarded, on the crown panel.
		static void MetaNotifications(GameObject root)
		{
			LevelChild(root, "NotificationQueue").AddComponent<FrontendNotificationQueue>();
			Transform levelUpDone = root.transform.Find("Panel_FloorComplete/Panel_LevelUp/Button_LevelUp");
			if (levelUpDone != null)
			{
				levelUpDone.gameObject.AddComponent<FrontendNotificationDoneButton>();
			}

			GameObject endless = root.transform.Find("Button_Endless").gameObject;
			FrontendEndlessNotification notification = endless.AddComponent<FrontendEndlessNotification>();
			GameObject badge = LevelChild(endless, "Badge_Endless");
			badge.AddComponent<MenuShownOnScreen>().shownAs = "Badge_Endless";
			badge.SetActive(false);
			endless.AddComponent<FsmStartState>().Enter = () => badge.SetActive(notification.reference_ShowEndlessNotification);
			GameObject tryEndless = LevelChild(badge, "Button_TryEndless");
			tryEndless.AddComponent<BoxCollider>();
			tryEndless.AddComponent<UIButton>();
			tryEndless.AddComponent<FrontendDisableButtonForTutorial>();
			tryEndless.AddComponent<FrontendPromptEndlessMode>();
			tryEndless.AddComponent<FrontendEndlessPromptAnalyticsSubmitter>();
			FrontendLoadLevelOnClick toMap = tryEndless.AddComponent<FrontendLoadLevelOnClick>();
			toMap.levelName = "MapScreen";
			toMap.delay.time = 0.2f;

			Transform crown = root.transform.Find("OnlineMainMenu/Panel_Crown");
			if (crown != null)
			{
				GameObject countdown = LevelChild(crown.gameObject, "WeeklyCountdown");
				countdown.SetActive(false);
				WeeklyCrownsCountdown weekly = countdown.AddComponent<WeeklyCrownsCountdown>();
				weekly.daysLabel = MetaLabel(countdown, "Label_Days");
				weekly.hoursLabel = MetaLabel(countdown, "Label_Hours");
				weekly.minutesLabel = MetaLabel(countdown, "Label_Minutes");
				weekly.secondsLabel = MetaLabel(countdown, "Label_Seconds");
				countdown.SetActive(true);
			}
		}

		// The tutorial's prompts: eight swipe arrows with their texts, two tap hints, the weapon
		// and pickup labels; the highlight on the weapon button, once a weapon is equipped, and the
		// effect that marks the first pickup.
		static void MetaTutorialHud(GameObject root)
		{
			GameObject hud = LevelChild(root, "HUD_Tutorial");
			HUDTutorialVisibility visibility = hud.AddComponent<HUDTutorialVisibility>();
			visibility.tutorialLabels = new List<GameObject>();
			visibility.tutorialText = new List<GameObject>();
			visibility.tapText = new List<GameObject>();
			foreach (string direction in System.Enum.GetNames(typeof(HUDTutorialVisibility.Direction)))
			{
				visibility.tutorialLabels.Add(LevelChild(hud, "Arrow_" + direction));
				visibility.tutorialText.Add(LevelChild(hud, "Label_Swipe" + direction));
			}
			visibility.tapText.Add(LevelChild(hud, "Label_TapRight"));
			visibility.tapText.Add(LevelChild(hud, "Label_TapLeft"));
			// The arrows and texts start hidden; each one the tutorial turns on shows on the screen.
			foreach (GameObject prompt in visibility.tutorialLabels.Concat(visibility.tutorialText).Concat(visibility.tapText))
			{
				prompt.AddComponent<LevelShownOnScreen>();
				prompt.SetActive(false);
			}
			visibility.gunLabel = LevelChild(hud, "Label_Gun");
			visibility.pickupLabel = LevelChild(hud, "Label_Pickup");
			visibility.tapFxPrefab = Resources.Load<GameObject>("Prefabs/TutorialTapFx");
			visibility.slowTapFxPrefab = visibility.tapFxPrefab;

			GameObject tutorialFx = Resources.Load<GameObject>("Prefabs/TutorialHighlightFx");
			GameObject weaponButton = LevelChild(hud, "WeaponButtonHighlight");
			weaponButton.SetActive(false);
			TutorialButtonEffect highlight = weaponButton.AddComponent<TutorialButtonEffect>();
			highlight.prefab = tutorialFx;
			highlight.label = LevelChild(weaponButton, "Label_WeaponButton");
			weaponButton.SetActive(true);
			visibility.pickupLabel.SetActive(false);
			LevelChild(visibility.pickupLabel, "PickupFx").AddComponent<TutorialEffects>().effect = tutorialFx;
		}

		// The older attack challenges of a floor: a sequence of attacks to land (three punches,
		// then a kick), whose progress is spelled out above the enemy hit.
		static void MetaAttackChallenges(GameObject root)
		{
			ChallengeManager challenges = LevelChild(root, "ChallengeManager").AddComponent<ChallengeManager>();
			challenges.hudPanel = LevelChild(root, "HUD_AttackChallenges");
			GameObject hudCamera = GameObject.Find("Camera_HUD");
			challenges.UICamera = hudCamera != null ? hudCamera.GetComponent<Camera>() : null;
			challenges.m_ChallengePrefabs = new List<GameObject> { Resources.Load<GameObject>("Prefabs/AttackChallenge") };
		}

		// The perk shop a lit vending machine opens when it is tapped: one buy button for each perk
		// the machines sell, and the button that closes the shop.
		static void MetaVendingShop(GameObject root)
		{
			if (Object.FindObjectOfType(typeof(NTInput)) == null)
			{
				new GameObject("NTInput").AddComponent<NTInput>();
			}
			GameObject shop = LevelChild(root, "Panel_VendingPerks");
			shop.SetActive(false);
			shop.AddComponent<FrontendEndlessPerksSentry>();
			PlayMakerFSM graph = shop.AddComponent<PlayMakerFSM>();
			int perks = CustomisationMapData.GetPersistentInstance().GetAllEndlessPerks().Count;
			for (int i = 0; i < perks; i++)
			{
				GameObject item = LevelChild(shop, "Perk_" + (i + 1));
				FrontendEndlessPerk perk = item.AddComponent<FrontendEndlessPerk>();
				FrontendEndlessPerkPurchaseButton buy = LevelChild(item, "Button_BuyVendingPerk_" + (i + 1)).AddComponent<FrontendEndlessPerkPurchaseButton>();
				buy.fsm = graph;
				perk.purchaseButton = buy;
				perk.PerkIndex = i;
			}
			// The not-enough-coins panel, as the menu's: a perk refused for want of coins shows it,
			// and it closes with the shop.
			GameObject coinFailure = MenuFailurePanel(shop, "CoinFailurePanel", "Panel_NotEnoughCoins", "TriggerCoinFailurePanel");
			coinFailure.AddComponent<FrontendCoinFailurePanel>().fsm = coinFailure.GetComponent<PlayMakerFSM>();
			FrontendEndlessPerksSentry sentry = shop.GetComponent<FrontendEndlessPerksSentry>();
			GameObject close = LevelChild(shop, "Button_CloseVendingPerks");
			close.AddComponent<MenuNguiEvents>().fsm = graph;
			graph.On(MenuNguiEvents.ClickEvent, () =>
			{
				NGUITools.SetActive(coinFailure.transform.GetChild(0).gameObject, false);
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
			GameObject hud = LevelChild(root, "HUD_ChallengeNotifier");
			HUDChallengeNotifier notifier = hud.AddComponent<HUDChallengeNotifier>();
			notifier.tweeners = new[] { ObjectivesNotifierPopup<HUDChallengeProgressBar>(hud, "Popup_Challenge") };
		}
	}

	// The in-game messages' graph (IGM/Messages): an entry event counts a visit of its node in the
	// graph's IGMSaveData and, unless a message of its own or of IGMManager is up, shows the first
	// of the entry's messages whose conditions hold (each "when" true and each "unless" false, asked
	// in order); the message's own node is visited as it shows. Its yes runs its prompt; its no
	// only closes it. A prompt that takes the player into a shop does not raise that shop's message
	// at once (as the shops' suppression does for the message manager).
	public sealed class MetaMessageGraph : MonoBehaviour
	{
		public MetaMessage[] messages = new MetaMessage[0];
		public GameObject messagePanel;

		MetaMessage shown;
		float quietUntil;

		void Awake()
		{
			PlayMakerFSM fsm = GetComponent<PlayMakerFSM>();
			foreach (string entry in messages.Select(message => message.entry).Distinct())
			{
				fsm.On(entry, () => Enter(entry));
			}
			fsm.On("DoYesAction", () => Close(true));
			fsm.On("DoNoAction", () => Close(false));
		}

		void Enter(string entry)
		{
			GetComponent<IGMSaveData>().VisitIGMNode(entry);
			IGMManager manager = IGMManager.GetFromInGameMessaging();
			if (shown != null || Time.realtimeSinceStartup < quietUntil || manager.choiceTemplate.gameObject.activeSelf || manager.okTemplate.gameObject.activeSelf)
			{
				return;
			}
			MetaMessage message = messages.FirstOrDefault(each => each.entry == entry && Holds(each));
			if (message != null)
			{
				Show(message);
			}
		}

		bool Holds(MetaMessage message)
		{
			return message.when.All(condition => condition.Evaluate(gameObject)) && !message.unless.Any(condition => condition.Evaluate(gameObject));
		}

		void Show(MetaMessage message)
		{
			shown = message;
			messagePanel.transform.Find("Label_MESSAGE").GetComponent<UILabel>().text = Localization.instance.Get(message.node);
			GetComponent<IGMSaveData>().VisitIGMNode(message.node);
			GetComponent<IGMAnalytics>().StartIGMPanel(message.node);
			NGUITools.SetActive(messagePanel, true);
		}

		void Close(bool accepted)
		{
			if (shown == null)
			{
				return;
			}
			MetaMessage message = shown;
			shown = null;
			NGUITools.SetActive(messagePanel, false);
			GetComponent<IGMAnalytics>().SubmitAnalyticsEvent(message.node);
			if (accepted)
			{
				quietUntil = Time.realtimeSinceStartup + 1f;
				message.prompt.Execute();
			}
		}
	}

	// A message of the graph: its node (also its text's key), the entry event it answers, the
	// condition assets that must hold and must not, and the prompt its yes runs.
	[System.Serializable]
	public sealed class MetaMessage
	{
		public string node;
		public string entry;
		public IGMConditionEvent[] when = new IGMConditionEvent[0];
		public IGMConditionEvent[] unless = new IGMConditionEvent[0];
		public IGMActionEvent prompt;
	}

	// The gifts screen's graph: a gift's collect button shows while its slot holds a gift; each
	// time the screen opens, once the friends have loaded, it lists them.
	public sealed class MetaGiftsGraph : MonoBehaviour
	{
		public GameObject[] collectButtons;
		public FriendProgressGlobalPopulator populator;

		bool populated;

		void OnEnable()
		{
			populated = false;
		}

		void Update()
		{
			GiftDetailsContainer details = GetComponent<GiftDetailsContainer>();
			collectButtons[0].SetActive(details.Gift1Available);
			collectButtons[1].SetActive(details.Gift2Available);
			collectButtons[2].SetActive(details.Gift3Available);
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
