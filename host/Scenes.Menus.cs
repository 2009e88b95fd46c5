// The menu scenes (see Scenes.cs): the main menu with its shop screens, the rewards screen a floor
// comes back to, and the map that picks a floor.
using System.Collections;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterMenus()
		{
			Engine.RegisterScene("MainMenu", MainMenu);
			Engine.RegisterScene("MapScreen", MapScreen);
		}

		// The main menu: the play and map buttons, the money and level bar, "CustomisationCentral"
		// with the screens' mediators, and each screen's panel behind its jump button.
		static void MainMenu()
		{
			GameObject root = new GameObject("UI Root");
			new GameObject("Button_PlayLatestLevel").AddComponent<FrontendLoadLatestLevel>();
			MenuChild(root, "Button_Map").AddComponent<FrontendLoadLevelOnClick>().levelName = "MapScreen";
			MenuChild(root, "Button_ArcadeMode").AddComponent<FrontendLoadLevelOnClick>().levelName = "ArcadeMode";

			GameObject central = new GameObject("CustomisationCentral");
			Transform weaponPedestal = MenuChild(central, "WeaponPedestal").transform;
			Transform gearPedestal = MenuChild(central, "GearPedestal").transform;
			FrontendWeaponsMediator weapons = central.AddComponent<FrontendWeaponsMediator>();
			weapons.weaponPedastal = weaponPedestal;
			FrontendGearMediator gear = central.AddComponent<FrontendGearMediator>();
			gear.gearPedastal = gearPedestal;
			FrontendDojoMediator dojo = central.AddComponent<FrontendDojoMediator>();
			FrontendConsumablesMediator supplies = central.AddComponent<FrontendConsumablesMediator>();
			FrontendRewardMediator rewards = central.AddComponent<FrontendRewardMediator>();
			central.AddComponent<FrontendStarRewardMediator>();

			// The character screen's hero, holding the equipped weapon in its idle pose.
			GameObject viewer = MenuChild(root, "CharacterViewer");
			FrontendCharacterWeaponEquipper equipper = viewer.AddComponent<FrontendCharacterWeaponEquipper>();
			equipper.dsoCreator = viewer.AddComponent<DeviceSpecificObject>();
			equipper.dsoCreator.deviceSpecificPrefab = new[] { new DevicePrefab { quality = 0, prefab = MenuPrefab("Frontend/sk_HeavyHero_frontend") } };

			GameObject bar = MenuChild(root, "TopBar");
			MenuMoneyLabel(bar, "Label_Coins", FrontendMoneyValue.Money.Coins);
			MenuMoneyLabel(bar, "Label_Gold", FrontendMoneyValue.Money.Gold);
			MenuLabel(bar, "Label_Level").gameObject.AddComponent<FrontendCharacterLevelValue>();
			GameObject coinFailure = MenuFailurePanel(bar, "CoinFailurePanel", "Panel_NotEnoughCoins", "TriggerCoinFailurePanel");
			coinFailure.AddComponent<FrontendCoinFailurePanel>().fsm = coinFailure.GetComponent<PlayMakerFSM>();
			GameObject goldFailure = MenuFailurePanel(bar, "GoldFailurePanel", "Panel_NotEnoughGold", "TriggerGoldFailurePanel");
			goldFailure.AddComponent<FrontendGoldFailurePanel>().fsm = goldFailure.GetComponent<PlayMakerFSM>();

			GameObject weaponsPanel = MenuWeaponsScreen(root, weapons);
			GameObject gearPanel = MenuGearScreen(root, gear);
			GameObject dojoPanel = MenuDojoScreen(root, dojo);
			GameObject suppliesPanel = MenuSuppliesScreen(root, supplies);
			GameObject settingsPanel = MenuSettingsScreen(root);
			GameObject[] screens = { weaponsPanel, gearPanel, dojoPanel, suppliesPanel, settingsPanel };

			MenuJumpButton(root, "Button_JumpToWeapons", weaponsPanel, screens);
			// The gear shop opens on accessories, clothing (the vests) or tattoos, as its mediator's
			// prompts expect.
			MenuGearJumpButton(root, "Button_JumpToGear", gearPanel, screens, gear, CustomisationPlayer.GearType.Accessories);
			MenuGearJumpButton(root, "Button_JumpToClothing", gearPanel, screens, gear, CustomisationPlayer.GearType.Clothing);
			MenuGearJumpButton(root, "Button_JumpToTattoos", gearPanel, screens, gear, CustomisationPlayer.GearType.Tattoos);
			MenuJumpButton(root, "Button_JumpToSupplies", suppliesPanel, screens);
			MenuJumpButton(root, "Button_JumpToSettings", settingsPanel, screens);
			MenuJumpButton(root, "Button_JumpToCharacter", null, screens);
			GameObject toCustomiser = MenuJumpButton(root, "Button_JumpToWeaponsCustomiser", weaponsPanel, screens);
			Transform customiser = weaponsPanel.transform.Find("Panel_Customiser");
			toCustomiser.AddComponent<FrontendArbitaryEnabler>().stateChangers = new[]
			{
				new FrontendArbitaryEnabler.EnablableThing { stateChanger = customiser.gameObject, action = FrontendArbitaryEnabler.Action.Enable },
				new FrontendArbitaryEnabler.EnablableThing { stateChanger = customiser.Find("Panel_Attachments").gameObject, action = FrontendArbitaryEnabler.Action.Enable },
			};
			GameObject toDojo = MenuChild(root, "Button_JumpToDojo");
			toDojo.AddComponent<FrontendDojoEnableButton>().delay = new FrontendDelayTrigger();

			MenuPerksScreen(root);
			MenuRewardScreen(root, rewards, screens);
			MenuReimbursementPopup(root);

			AddMainMenuOnline(root);
			AddMainMenuMeta(root);

			// The challenges screen comes with the meta game's part of the menu.
			Transform challenges = root.transform.Find("Panel_Challenges");
			if (challenges != null)
			{
				MenuJumpButton(root, "Button_JumpToChallenges", challenges.gameObject, screens);
			}
		}

		// The weapons shop: the weapon picker (a grid of weapon buttons), the rows of the picked
		// weapon's levels with their buy, equip and ammo buttons, and the customiser with its
		// pattern and attachment ribbons.
		static GameObject MenuWeaponsScreen(GameObject root, FrontendWeaponsMediator mediator)
		{
			GameObject panel = MenuPanel(root, "Panel_Weapons");
			panel.AddComponent<FrontendWeaponsPanelSentry>().mediator = mediator;

			GameObject picker = MenuScroller(panel, "Scroll_Weapons");
			FrontendWeaponsSelectionPopulator weaponButtons = MenuChild(picker, "Grid_Weapons").AddComponent<FrontendWeaponsSelectionPopulator>();
			weaponButtons.gameObject.AddComponent<UIGrid>();
			weaponButtons.mediator = mediator;
			weaponButtons.uiPrefab = MenuPrefab("Frontend/WeaponButton");

			GameObject rows = MenuScroller(panel, "Scroll_WeaponLevels");
			GameObject rowGrid = MenuChild(rows, "Grid_WeaponLevels");
			rowGrid.AddComponent<UIGrid>().cellWidth = 400f;
			rowGrid.AddComponent<UICenterOnChild>();
			FrontendWeaponsItemPopulator rowPopulator = rowGrid.AddComponent<FrontendWeaponsItemPopulator>();
			rowPopulator.itemRowPrefab = MenuPrefab("Frontend/WeaponRow");

			GameObject customiser = MenuPanel(panel, "Panel_Customiser");
			GameObject patterns = MenuPanel(customiser, "Panel_Patterns");
			GameObject patternScroll = MenuScroller(patterns, "Scroll_Patterns");
			// The ribbon opens on its second cell, the first pattern that is not the weapon's own.
			patternScroll.GetComponent<UIDraggablePanel>().relativePositionOnReset = new Vector2(1f / 11f, 0f);
			GameObject patternRibbon = MenuChild(patternScroll, "Ribbon_Patterns");
			patternRibbon.AddComponent<UIInfiniteRibbon>();
			patternRibbon.AddComponent<UICenterOnChild>();
			patternRibbon.AddComponent<FrontendWeaponsPatternsPopulator>().patternButtonPrefab = MenuPrefab("Frontend/PatternButton");
			GameObject attachments = MenuPanel(customiser, "Panel_Attachments");
			GameObject attachmentRibbon = MenuChild(MenuScroller(attachments, "Scroll_Attachments"), "Ribbon_Attachments");
			attachmentRibbon.AddComponent<UIInfiniteRibbon>();
			attachmentRibbon.AddComponent<UICenterOnChild>();
			attachmentRibbon.AddComponent<FrontendWeaponsAttachmentsPopulator>().attachmentsButtonPrefab = MenuPrefab("Frontend/AttachmentButton");
			MenuTab(customiser, "Button_Patterns", patterns, attachments);
			MenuTab(customiser, "Button_Attachments", attachments, patterns);
			FrontendWeaponsPurchaseButton buyOption = MenuChild(customiser, "Button_BuyCustomisation").AddComponent<FrontendWeaponsPurchaseButton>();
			buyOption.delay = new FrontendDelayTrigger();
			MenuChild(customiser, "Button_EquipCustomisation").AddComponent<FrontendWeaponsCustomisationEquipButton>();
			GameObject openCustomiser = MenuChild(panel, "Button_OpenCustomiser");
			openCustomiser.AddComponent<FrontendArbitaryEnabler>().stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = customiser, action = FrontendArbitaryEnabler.Action.Enable } };
			rowPopulator.weaponViewerSwitch = openCustomiser;
			MenuChild(customiser, "Button_CloseCustomiser").AddComponent<FrontendArbitaryEnabler>().stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = customiser, action = FrontendArbitaryEnabler.Action.Disable } };
			return panel;
		}

		// The gear shop: one ribbon for each kind of gear, the buy and equip buttons, and the price
		// panel the mediator opens.
		static GameObject MenuGearScreen(GameObject root, FrontendGearMediator mediator)
		{
			GameObject panel = MenuPanel(root, "Panel_Gear");
			panel.AddComponent<FrontendGearPanelSentry>().mediator = mediator;
			MenuGearRibbon(panel, "Ribbon_Clothing", mediator, CustomisationPlayer.GearType.Clothing);
			MenuGearRibbon(panel, "Ribbon_Accessories", mediator, CustomisationPlayer.GearType.Accessories);
			MenuGearRibbon(panel, "Ribbon_Tattoos", mediator, CustomisationPlayer.GearType.Tattoos);
			mediator.priceDialogue = MenuChild(panel, "Panel_GearPrice").AddComponent<UIPanel>();
			MenuChild(mediator.priceDialogue.gameObject, "Button_BuyGear").AddComponent<FrontendGearPurchaseButton>();
			MenuChild(panel, "Button_EquipGear").AddComponent<FrontendGearEquipButton>();
			return panel;
		}

		static void MenuGearRibbon(GameObject panel, string name, FrontendGearMediator mediator, CustomisationPlayer.GearType gearType)
		{
			GameObject ribbon = MenuChild(MenuScroller(panel, "Scroll_" + gearType), name);
			ribbon.AddComponent<UIInfiniteRibbon>();
			FrontendGearSelectionPopulator populator = ribbon.AddComponent<FrontendGearSelectionPopulator>();
			populator.mediator = mediator;
			populator.uiPrefab = MenuPrefab("Frontend/GearButton");
			populator.populatedGearTypes = gearType;
		}

		// The dojo: its root registers "Panel_Dojo", which the jump button enables, with a buy
		// button for each skill.
		static GameObject MenuDojoScreen(GameObject root, FrontendDojoMediator mediator)
		{
			GameObject dojoRoot = MenuChild(root, "DojoRoot");
			dojoRoot.AddComponent<FrontendDojoUIRoot>();
			dojoRoot.AddComponent<FrontendDojoPanelSentry>().mediator = mediator;
			GameObject panel = MenuPanel(dojoRoot, "Panel_Dojo");
			panel.AddComponent<UIPanel>();
			MenuChild(panel, "Button_BuyAttack").AddComponent<FrontendDojoPurchaseButton>().skillType = CustomisationMgr.DojoSkillData.SkillType.Attack;
			MenuChild(panel, "Button_BuyDefense").AddComponent<FrontendDojoPurchaseButton>().skillType = CustomisationMgr.DojoSkillData.SkillType.Defense;
			return panel;
		}

		// The supplies: the rows of the consumables the shop sells, each with its buy buttons.
		static GameObject MenuSuppliesScreen(GameObject root, FrontendConsumablesMediator mediator)
		{
			GameObject panel = MenuPanel(root, "Panel_Supplies");
			panel.AddComponent<FrontendConsumablesPanelSentry>().mediator = mediator;
			GameObject grid = MenuChild(MenuScroller(panel, "Scroll_Supplies"), "Grid_Supplies");
			grid.AddComponent<UIGrid>().cellWidth = 400f;
			grid.AddComponent<FrontendConsumablesItemPopulator>().itemRowPrefab = MenuPrefab("Frontend/ConsumableRow");
			return panel;
		}

		// The settings: the music and sound checkboxes.
		static GameObject MenuSettingsScreen(GameObject root)
		{
			GameObject panel = MenuPanel(root, "Panel_Settings");
			GameObject music = MenuChild(panel, "Toggle_Music");
			music.AddComponent<UICheckbox>();
			music.AddComponent<FrontendAudioToggler>().type = AudioManager.Which.Music;
			GameObject sound = MenuChild(panel, "Toggle_Sound");
			sound.AddComponent<UICheckbox>();
			sound.AddComponent<FrontendAudioToggler>().type = AudioManager.Which.SFX;
			return panel;
		}

		// The perks a player picks before a floor: a panel for each of the first three one-shot perks,
		// with its buy button and its "equipped" mark, filled by the populator.
		static void MenuPerksScreen(GameObject root)
		{
			GameObject panel = MenuPanel(root, "Panel_Perks");
			FrontendOneShotConsumablePopulator populator = panel.AddComponent<FrontendOneShotConsumablePopulator>();
			populator.MaxPerks = 3;
			for (int perk = 1; perk <= 3; perk++)
			{
				GameObject perkPanel = MenuChild(panel, "Panel_PERK_" + perk);
				MenuChild(perkPanel, "Icon").AddComponent<UISprite>();
				MenuChild(perkPanel, "Label_TITLE").AddComponent<UILabel>();
				MenuChild(perkPanel, "Label_INFO").AddComponent<UILabel>();
				GameObject buy = MenuChild(perkPanel, "Button_Equip");
				buy.AddComponent<UIButton>();
				buy.AddComponent<FrontendOneShotPurchaseButton>().delay = new FrontendDelayTrigger();
				MenuLabel(buy, "Label_PRICE").GetComponent<MenuShownOnScreen>().shownAs = "Label_Perk" + perk + "_Price";
				GameObject equipped = MenuChild(perkPanel, "Button_Equipped");
				equipped.AddComponent<MenuShownOnScreen>().shownAs = "Perk" + perk + "_Equipped";
				MenuChild(equipped, "Label_EQUIPPED").AddComponent<UILabel>();
				equipped.SetActive(false);
				MenuChild(perkPanel, "SlicedSprite_SURROUND").AddComponent<UISprite>();
			}
			MenuJumpButton(root, "Button_JumpToPerks", panel, new GameObject[0]);
		}

		// The screen a finished floor comes back to: the floor's money counts up, then the score; the
		// done button pays the money, and once the coins have counted up the XP is awarded and a
		// level-up shows its panel.
		static void MenuRewardScreen(GameObject root, FrontendRewardMediator mediator, GameObject[] screens)
		{
			GameObject panel = MenuPanel(root, "Panel_FloorComplete");
			mediator.floorFinalScoreLabel = MenuLabel(panel, "Label_FloorTotal");
			mediator.failureFinalScoreLabel = MenuLabel(panel, "Label_FailureTotal");
			mediator.bossCompleteTweens = new FrontendRewardMediator.TweenerTigger[0];
			mediator.rewardsCompleteTweens = new FrontendRewardMediator.TweenerTigger[0];
			mediator.failureCompleteTweens = new FrontendRewardMediator.TweenerTigger[0];
			mediator.moneyCompleteTweens = new FrontendRewardMediator.TweenerTigger[0];

			GameObject xp = MenuChild(panel, "XP");
			xp.AddComponent<FrontendChainableAdapter>();
			FrontendRewardXP xpReward = xp.AddComponent<FrontendRewardXP>();
			GameObject xpBar = MenuChild(panel, "XPBar");
			xpBar.AddComponent<UISprite>();
			xpBar.AddComponent<FrontendCharacterProgressBar>();

			FrontendRewardMoneyCounterUpper score = MenuCounter(panel, "Stat_Score", FrontendRewardMediator.SubtotalType.TotalScore, FrontendRewardMediator.WhatFinished.NotApplicable);
			FrontendRewardMoneyCounterUpper floorMoney = MenuCounter(panel, "Stat_FloorMoney", FrontendRewardMediator.SubtotalType.FloorMoney, FrontendRewardMediator.WhatFinished.FloorCount);
			floorMoney.fsm.On("MoneyFinished", () => score.SendMessage("OnClick"));
			MenuCounter(panel, "Stat_FailureMoney", FrontendRewardMediator.SubtotalType.FloorFailureMoney, FrontendRewardMediator.WhatFinished.FloorFailureCount);

			MenuChild(panel, "Button_RewardDone").AddComponent<FrontendRewardScreenDoneButton>();
			GameObject levelUp = MenuPanel(panel, "Panel_LevelUp");
			levelUp.AddComponent<MenuShownOnScreen>().shownAs = "Panel_LevelUp";
			GameObject levelUpDone = MenuChild(levelUp, "Button_LevelUp");
			levelUpDone.AddComponent<FrontendRewardLevelUpButton>().delay = new FrontendDelayTrigger();
			levelUpDone.AddComponent<FrontendArbitaryEnabler>().stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = levelUp, action = FrontendArbitaryEnabler.Action.Disable } };
			GameObject towerComplete = MenuPanel(panel, "Panel_TowerComplete");
			towerComplete.AddComponent<MenuShownOnScreen>().shownAs = "Panel_TowerComplete";
			FrontendRewardMoneyCounterUpper towerGold = MenuCounter(towerComplete, "Stat_TowerGold", FrontendRewardMediator.SubtotalType.TotalScore, FrontendRewardMediator.WhatFinished.TowerCount);
			MenuLabel(towerComplete, "Label_TowerGold").gameObject.AddComponent<FrontendRewardMoneyValue>().moneyValue = FrontendRewardMoneyValue.RewardValue.TowerCompleteGold;
			GameObject towerDone = MenuChild(towerComplete, "Button_TowerComplete");
			towerDone.AddComponent<FrontendRewardTowerCompleteButton>().delay = new FrontendDelayTrigger();
			towerDone.AddComponent<FrontendArbitaryEnabler>().stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = towerComplete, action = FrontendArbitaryEnabler.Action.Disable } };

			PlayMakerFSM graph = panel.AddComponent<PlayMakerFSM>();
			FrontendMoneyValue coins = root.transform.Find("TopBar/Label_Coins").GetComponent<FrontendMoneyValue>();
			coins.fsmsToInform = new[] { graph };
			graph.On("OnCashFillFinish", () =>
			{
				if (panel.activeInHierarchy && !xpReward.IsXPComplete)
				{
					xpReward.AwardXP();
					graph.StartCoroutine(MenuAfterXP(xpReward, mediator, levelUp, towerComplete, towerGold));
				}
			});

			FrontendArbitaryButtonRedirect startCount = MenuJumpButton(root, "Button_JumpToFloorComplete", panel, screens).AddComponent<FrontendArbitaryButtonRedirect>();
			startCount.redirectTarget = floorMoney.gameObject;
			startCount.delay = new FrontendDelayTrigger { time = 0.1f };
			foreach (string failure in new[] { "Button_JumpToFailure", "Button_JumpToFailureTimeout" })
			{
				FrontendArbitaryButtonRedirect startFailure = MenuJumpButton(root, failure, panel, screens).AddComponent<FrontendArbitaryButtonRedirect>();
				startFailure.redirectTarget = panel.transform.Find("Stat_FailureMoney").gameObject;
				startFailure.delay = new FrontendDelayTrigger { time = 0.1f };
			}
		}

		// The reward graph after the XP: a level-up shows its panel until the player closes it, then
		// a completed tower shows its panel and counts its gold.
		static IEnumerator MenuAfterXP(FrontendRewardXP xp, FrontendRewardMediator mediator, GameObject levelUp, GameObject towerComplete, FrontendRewardMoneyCounterUpper towerGold)
		{
			while (!xp.IsXPComplete)
			{
				yield return null;
			}
			if (mediator.HasTriggeredLevelUp)
			{
				NGUITools.SetActive(levelUp, true);
				while (levelUp.activeSelf)
				{
					yield return null;
				}
			}
			if (mediator.HasCompletedTower)
			{
				NGUITools.SetActive(towerComplete, true);
				yield return null;
				towerGold.SendMessage("OnClick");
			}
		}

		static FrontendRewardMoneyCounterUpper MenuCounter(GameObject panel, string name, FrontendRewardMediator.SubtotalType value, FrontendRewardMediator.WhatFinished lastOf)
		{
			GameObject stat = MenuChild(panel, name);
			MenuLabel(stat, "Label_STAT_CASHAMOUNT").GetComponent<MenuShownOnScreen>().shownAs = name;
			FrontendRewardMoneyCounterUpper counter = stat.AddComponent<FrontendRewardMoneyCounterUpper>();
			counter.moneyLerper = new IntLerper { duration = 0.5f };
			counter.displayValue = value;
			counter.lastOfWhat = lastOf;
			counter.fsm = stat.AddComponent<PlayMakerFSM>();
			return counter;
		}

		// Money owed to the player from items the shop no longer sells: the menu's graph shows the
		// amounts when there are any, and the claim button pays them.
		static void MenuReimbursementPopup(GameObject root)
		{
			GameObject holder = MenuChild(root, "Reimbursement");
			ReimbursementContainer container = holder.AddComponent<ReimbursementContainer>();
			GameObject panel = MenuPanel(holder, "Panel_Reimbursement");
			UILabel cash = MenuLabel(panel, "Label_ReimbursedCash");
			UILabel gold = MenuLabel(panel, "Label_ReimbursedGold");
			PlayMakerFSM graph = panel.AddComponent<PlayMakerFSM>();
			graph.On(MenuNguiEvents.ClickEvent, () =>
			{
				container.AwardReimbursement();
				NGUITools.SetActive(panel, false);
			});
			MenuChild(panel, "Button_ClaimReimbursement").AddComponent<MenuNguiEvents>().fsm = graph;
			holder.AddComponent<PlayMakerFSM>().StartCoroutine(MenuOfferReimbursement(container, panel, cash, gold));
		}

		static IEnumerator MenuOfferReimbursement(ReimbursementContainer container, GameObject panel, UILabel cash, UILabel gold)
		{
			while (!container.IsCustomisationPlayerReady)
			{
				yield return null;
			}
			if (container.HasReimbursementsAvailable)
			{
				cash.text = container.OutstandingCashString;
				gold.text = container.OutstandingGoldString;
				NGUITools.SetActive(panel, true);
			}
		}

		// Shared pieces.

		static GameObject MenuChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		// A screen's panel: hidden until its jump button opens it.
		static GameObject MenuPanel(GameObject parent, string name)
		{
			GameObject panel = MenuChild(parent, name);
			panel.SetActive(false);
			return panel;
		}

		// A scrolled area: a clipped, draggable panel whose content is its child.
		static GameObject MenuScroller(GameObject parent, string name)
		{
			GameObject scroller = MenuChild(parent, name);
			scroller.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 400f, 200f);
			scroller.AddComponent<UIDraggablePanel>();
			return scroller;
		}

		static GameObject MenuPrefab(string name)
		{
			return (GameObject)Resources.Load("Prefabs/" + name);
		}

		// A jump button opens its screen (none for the character screen, which is the menu itself)
		// and closes the others that are open, on a click or, from code, on the graph's
		// "InstantTransition".
		static GameObject MenuJumpButton(GameObject root, string name, GameObject screen, GameObject[] screens)
		{
			GameObject button = MenuChild(root, name);
			FrontendArbitaryEnabler enabler = button.AddComponent<FrontendArbitaryEnabler>();
			enabler.stateChangers = new FrontendArbitaryEnabler.EnablableThing[screens.Length + 1];
			enabler.stateChangers[0] = new FrontendArbitaryEnabler.EnablableThing { stateChanger = screen, action = FrontendArbitaryEnabler.Action.Enable };
			for (int i = 0; i < screens.Length; i++)
			{
				if (screens[i] != screen)
				{
					enabler.stateChangers[i + 1] = new FrontendArbitaryEnabler.EnablableThing { stateChanger = screens[i], action = FrontendArbitaryEnabler.Action.Disable };
				}
			}
			button.AddComponent<PlayMakerFSM>().On("InstantTransition", () => button.SendMessage("OnClick"));
			return button;
		}

		static void MenuGearJumpButton(GameObject root, string name, GameObject gearPanel, GameObject[] screens, FrontendGearMediator gear, CustomisationPlayer.GearType gearType)
		{
			FrontendGearClassSelectButton classButton = MenuJumpButton(root, name, gearPanel, screens).AddComponent<FrontendGearClassSelectButton>();
			classButton.mediator = gear;
			classButton.gearClass = gearType;
		}

		// A tab of a screen: opens its part and closes the other.
		static void MenuTab(GameObject parent, string name, GameObject open, GameObject close)
		{
			MenuChild(parent, name).AddComponent<FrontendArbitaryEnabler>().stateChangers = new[]
			{
				new FrontendArbitaryEnabler.EnablableThing { stateChanger = close, action = FrontendArbitaryEnabler.Action.Disable },
				new FrontendArbitaryEnabler.EnablableThing { stateChanger = open, action = FrontendArbitaryEnabler.Action.Enable },
			};
		}

		static UILabel MenuLabel(GameObject parent, string name)
		{
			GameObject labelObject = MenuChild(parent, name);
			UILabel label = labelObject.AddComponent<UILabel>();
			labelObject.AddComponent<MenuShownOnScreen>().shownAs = name;
			return label;
		}

		static void MenuMoneyLabel(GameObject parent, string name, FrontendMoneyValue.Money money)
		{
			UILabel label = MenuLabel(parent, name);
			FrontendMoneyValue value = label.gameObject.AddComponent<FrontendMoneyValue>();
			value.moneyType = money;
			value.moneyLerper = new IntLerper { duration = 0.2f };
		}

		// A "not enough money" panel: its graph shows the panel's first child on the event the shops
		// send.
		static GameObject MenuFailurePanel(GameObject parent, string name, string shown, string trigger)
		{
			GameObject holder = MenuChild(parent, name);
			MenuPanel(holder, shown).AddComponent<MenuShownOnScreen>().shownAs = shown;
			holder.AddComponent<PlayMakerFSM>().On(trigger, () => holder.SendMessage("Trigger"));
			return holder;
		}

		// What a player sees, written to the log: a label's text once it stops changing, and an
		// object appearing.
		public class MenuShownOnScreen : MonoBehaviour
		{
			public string shownAs;
			string lastText;
			string loggedText;
			int steadyFrames;

			void OnEnable()
			{
				if (GetComponent<UILabel>() == null)
				{
					Debug.Log("[screen] " + shownAs + " shown");
				}
			}

			void LateUpdate()
			{
				UILabel label = GetComponent<UILabel>();
				if (label == null)
				{
					return;
				}
				if (label.text != lastText)
				{
					lastText = label.text;
					steadyFrames = 0;
				}
				else if (++steadyFrames == 3 && lastText != loggedText && lastText != "")
				{
					loggedText = lastText;
					Debug.Log("[screen] " + shownAs + ": " + lastText);
				}
			}
		}

		// PlayMaker's NGUI event proxy: passes NGUI's OnClick to the graph as an event.
		public class MenuNguiEvents : MonoBehaviour
		{
			public const string ClickEvent = "NGUI / ON CLICK";
			public PlayMakerFSM fsm;

			void OnClick()
			{
				fsm.Fsm.Event(ClickEvent);
			}
		}
	}
}
