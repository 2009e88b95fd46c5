// The menu scenes (see Scenes.cs): the main menu with its shop screens, the rewards screen a floor
// comes back to, and the map that picks a floor.
using System.Collections;
using System.Collections.Generic;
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
			// The menu's graph puts the game back in story mode as it starts.
			GameObject gameMode = MenuChild(root, "GameMode");
			gameMode.AddComponent<SwitchGameMode>();
			gameMode.AddComponent<FsmStartState>().Enter = () => gameMode.SendMessage("SwitchToStoryMode");
			// The menu's backdrop takes the presses that reach no button.
			MenuChild(root, "Background").AddComponent<FrontendFallthrough>();
			GameObject playLatest = new GameObject("Button_PlayLatestLevel");
			playLatest.AddComponent<FrontendLoadLatestLevel>();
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
			FrontendCharacterPinchZoomRotatePan turner = MenuCharacterScreen(root, viewer);
			// As the menu opens the hero's gear is configured, loaded and put together; its weapon
			// is the equipper's.
			UpdatePlayerEquippedGear gearUpdate = MenuChild(root, "UpdateEquippedGear").AddComponent<UpdatePlayerEquippedGear>();
			gearUpdate.whatToDo = UpdatePlayerEquippedGear.WhatToDo.ConfigureLoadAndAssemble;
			gearUpdate.characterToUpdate = UpdatePlayerEquippedGear.CharacterToUpdate.Frontend;
			UpdatePlayerEquippedWeapon weaponUpdate = MenuChild(root, "UpdateEquippedWeapon").AddComponent<UpdatePlayerEquippedWeapon>();
			weaponUpdate.whatToDo = UpdatePlayerEquippedWeapon.WhatToDo.ConfigureLoadAndAssemble;
			weaponUpdate.characterToUpdate = UpdatePlayerEquippedWeapon.CharacterToUpdate.Frontend;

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
			GameObject valuePacksPanel = MenuValuePacksScreen(root, equipper);
			GameObject[] screens = { weaponsPanel, gearPanel, dojoPanel, suppliesPanel, settingsPanel, valuePacksPanel };

			MenuJumpButton(root, "Button_JumpToWeapons", weaponsPanel, screens);
			// The gear shop opens on accessories, clothing (the vests) or tattoos, as its mediator's
			// prompts expect.
			MenuGearJumpButton(root, "Button_JumpToGear", gearPanel, screens, gear, CustomisationPlayer.GearType.Accessories);
			MenuGearJumpButton(root, "Button_JumpToClothing", gearPanel, screens, gear, CustomisationPlayer.GearType.Clothing);
			MenuGearJumpButton(root, "Button_JumpToTattoos", gearPanel, screens, gear, CustomisationPlayer.GearType.Tattoos);
			MenuJumpButton(root, "Button_JumpToSupplies", suppliesPanel, screens);
			MenuJumpButton(root, "Button_JumpToSettings", settingsPanel, screens);
			turner.ActiveStateButton = MenuJumpButton(root, "Button_JumpToCharacter", null, screens);
			GameObject toValuePacks = MenuJumpButton(root, "Button_JumpToValuePacks", valuePacksPanel, screens);
			FrontendNTButtonTween slideIn = toValuePacks.AddComponent<FrontendNTButtonTween>();
			slideIn.tweenTarget = valuePacksPanel;
			slideIn.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
			slideIn.resetOnPlay = true;
			GameObject toCustomiser = MenuJumpButton(root, "Button_JumpToWeaponsCustomiser", weaponsPanel, screens);
			Transform customiser = weaponsPanel.transform.Find("Panel_Customiser");
			toCustomiser.AddComponent<FrontendArbitaryEnabler>().stateChangers = new[]
			{
				new FrontendArbitaryEnabler.EnablableThing { stateChanger = customiser.gameObject, action = FrontendArbitaryEnabler.Action.Enable },
				new FrontendArbitaryEnabler.EnablableThing { stateChanger = customiser.Find("Panel_Attachments").gameObject, action = FrontendArbitaryEnabler.Action.Enable },
			};
			GameObject toDojo = MenuChild(root, "Button_JumpToDojo");
			toDojo.AddComponent<FrontendDojoEnableButton>().delay = new FrontendDelayTrigger();
			MenuBackNavigation(root, valuePacksPanel, "Button_JumpToWeapons", "Button_JumpToGear", "Button_JumpToClothing", "Button_JumpToTattoos", "Button_JumpToSupplies", "Button_JumpToDojo");

			MenuPerksScreen(root, playLatest);
			MenuRewardScreen(root, rewards, screens);
			MenuReimbursementPopup(root);

			AddMainMenuOnline(root);
			AddMainMenuMeta(root);

			// The challenges screen comes with the meta game's part of the menu; the boat's and the
			// bus's challenge panels sit on it.
			Transform challenges = root.transform.Find("Panel_Challenges");
			if (challenges != null)
			{
				MenuJumpButton(root, "Button_JumpToChallenges", challenges.gameObject, screens);
				MenuThemedChallenges(challenges.gameObject);
			}
			MenuClosedByJumps(root, "Panel_Perks", "Panel_Challenges", "Panel_DailyGifts", "Panel_SlotMachine", "Panel_StaminaFail", "OnlineMainMenu/Panel_Funds");
		}

		// The screens the other areas add close, as the shops do, when a jump button opens another
		// screen or goes back to the character.
		static void MenuClosedByJumps(GameObject root, params string[] added)
		{
			foreach (Transform child in root.transform)
			{
				FrontendArbitaryEnabler enabler = child.name.StartsWith("Button_JumpTo") ? child.GetComponent<FrontendArbitaryEnabler>() : null;
				if (enabler == null)
				{
					continue;
				}
				List<FrontendArbitaryEnabler.EnablableThing> changers = new List<FrontendArbitaryEnabler.EnablableThing>(enabler.stateChangers);
				foreach (string name in added)
				{
					GameObject screen = root.transform.Find(name).gameObject;
					if (screen != enabler.stateChangers[0].stateChanger)
					{
						changers.Add(new FrontendArbitaryEnabler.EnablableThing { stateChanger = screen, action = FrontendArbitaryEnabler.Action.Disable });
					}
				}
				enabler.stateChangers = changers.ToArray();
			}
		}

		// The boat's challenge, in three grades, and the bus's.
		static void MenuThemedChallenges(GameObject challenges)
		{
			GameObject boatPanel = MenuChild(challenges, "Panel_BoatChallenge");
			FrontendBoatChallengePopulator boat = boatPanel.AddComponent<FrontendBoatChallengePopulator>();
			boat.easyDescription = MenuLabel(boatPanel, "Label_EasyDescription");
			boat.easyTimeBonus = MenuLabel(boatPanel, "Label_EasyTimeBonus");
			boat.easyRewardAmount = MenuLabel(boatPanel, "Label_EasyReward");
			boat.mediumDescription = MenuLabel(boatPanel, "Label_MediumDescription");
			boat.mediumTimeBonus = MenuLabel(boatPanel, "Label_MediumTimeBonus");
			boat.mediumRewardAmount = MenuLabel(boatPanel, "Label_MediumReward");
			boat.hardDescription = MenuLabel(boatPanel, "Label_HardDescription");
			boat.hardTimeBonus = MenuLabel(boatPanel, "Label_HardTimeBonus");
			boat.hardRewardAmount = MenuLabel(boatPanel, "Label_HardReward");
			GameObject busPanel = MenuChild(challenges, "Panel_BusChallenge");
			FrontendBusChallengePopulator bus = busPanel.AddComponent<FrontendBusChallengePopulator>();
			bus.descriptionLabel = MenuLabel(busPanel, "Label_Description");
			bus.rewardLabel = MenuLabel(busPanel, "Label_Reward");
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
			// Each row shows its level's name and coin price.
			foreach (string shown in new[] { "Panel_Weapon/Label_TITLE", "Panel_Weapon/Button_Purchase_Coin/WEAPON_PRICE_COIN" })
			{
				GameObject label = rowPopulator.itemRowPrefab.transform.Find(shown).gameObject;
				if (label.GetComponent<MenuShownOnScreen>() == null)
				{
					label.AddComponent<MenuShownOnScreen>().shownAs = "WeaponRow/" + label.name;
				}
			}
			// A pip for each level of the picked weapon, and the arrows to the next and previous one.
			MenuChild(panel, "Pips_WeaponLevels").AddComponent<FrontendWeaponsDiscreteScrollPips>().pipPrefab = MenuPrefab("Frontend/Pip");
			MenuChild(panel, "Arrow_WeaponLevelNext").AddComponent<FrontendWeaponsItemArrows>().isUpper = true;
			MenuChild(panel, "Arrow_WeaponLevelPrevious").AddComponent<FrontendWeaponsItemArrows>();

			// The pop-up that tells a player asking for a weapon's ammo to buy the weapon first,
			// with the button that moves the picker to it.
			GameObject ammoPopup = MenuChild(panel, "Panel_AmmoForUnownedWeapon");
			MenuTween(ammoPopup, new Vector3(0f, -720f, 0f), false);
			ammoPopup.AddComponent<FrontendWeaponsAmmoForUnownedWeaponPanel>();
			MenuLabel(ammoPopup, "Label_BuyWeaponFirst");
			MenuChild(ammoPopup, "Button_MoveToWeapon").AddComponent<FrontendWeaponsMoveToWeaponButton>();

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
			MenuCustomisationPanels(customiser);
			// The customiser opens only on a weapon the player owns.
			FrontendWeaponCustomisationPanelEnabling openCustomiser = MenuChild(panel, "Button_OpenCustomiser").AddComponent<FrontendWeaponCustomisationPanelEnabling>();
			openCustomiser.panel = customiser;
			openCustomiser.action = FrontendPanelEnabling.Action.Enable;
			rowPopulator.weaponViewerSwitch = openCustomiser.gameObject;
			MenuChild(customiser, "Button_CloseCustomiser").AddComponent<FrontendArbitaryEnabler>().stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = customiser, action = FrontendArbitaryEnabler.Action.Disable } };
			return panel;
		}

		// The customiser's read-outs: the picked weapon's stats with what the picked attachment
		// changes, the buy, owned and equipped state of the picked pattern or attachment with its
		// prices, the weapon's ammo, and the warning asked before an upgrade replaces a
		// customisation.
		static void MenuCustomisationPanels(GameObject customiser)
		{
			GameObject info = MenuChild(customiser, "Panel_CustomisationInfo");
			GameObject stats = MenuChild(info, "Stats");
			MenuStatBar(stats, "1_TargetBar", "Label_TARGET_AMOUNT", "Label_TARGET_MODIFIER");
			MenuStatBar(stats, "2_DamageBar", "Label_DAMAGE_AMOUNT", "Label_DAMAGE_MODIFIER");
			MenuStatBar(stats, "3_Cooldown", "Label_COOLDOWN_AMOUNT", "Label_COOLDOWN_MODIFIER");
			MenuStatBar(stats, "4_MaxAmmoClipBar", "Label_MAXCLIP_AMOUNT", "Label_MAXCLIP_MODIFIER");
			info.AddComponent<FrontendWeaponsCustomisationInformationPanel>();

			GameObject interaction = MenuChild(customiser, "Panel_CustomisationInteraction");
			MenuChild(interaction, "DELIVERY");
			GameObject forSale = MenuChild(interaction, "FORSALE");
			MenuCustomisationBuyButton(forSale, "Button_Purchase_Coin", "WEAPON_PRICE_COIN", Frontend.PaymentMethod.Coins);
			MenuCustomisationBuyButton(forSale, "Button_Purchase_Gold", "WEAPON_PRICE_GOLD", Frontend.PaymentMethod.Gold);
			MenuChild(forSale, "Label_OR").AddComponent<UILabel>();
			MenuChild(interaction, "OWNED");
			MenuChild(interaction, "EQUIPPED");
			MenuChild(MenuChild(interaction, "DISCOUNTED"), "Label").AddComponent<UILabel>();
			MenuChild(interaction, "SlicedSprite_BORDER").AddComponent<UISprite>();
			interaction.AddComponent<FrontendWeaponsCustomisationInteractionPanel>();

			MenuChild(customiser, "Bar_Ammo").AddComponent<UISprite>().gameObject.AddComponent<FrontendWeaponAmmoBar>();

			GameObject warning = MenuChild(customiser, "Panel_OverrideWarning");
			MenuTween(warning, new Vector3(0f, 720f, 0f), false);
			MenuChild(warning, "Label_UPGRADE_TO_OVERWRITE").AddComponent<UILabel>();
			MenuChild(warning, "Button_YES");
			MenuChild(warning, "Button_NO");
			warning.AddComponent<FrontendOverrideWarningModal>();
		}

		static void MenuStatBar(GameObject stats, string name, string amount, string modifier)
		{
			GameObject bar = MenuChild(stats, name);
			MenuLabel(bar, amount);
			MenuLabel(bar, modifier);
		}

		static void MenuCustomisationBuyButton(GameObject parent, string name, string priceLabel, Frontend.PaymentMethod payment)
		{
			GameObject button = MenuChild(parent, name);
			FrontendWeaponsPurchaseButton buy = button.AddComponent<FrontendWeaponsPurchaseButton>();
			buy.paymentMethod = payment;
			buy.delay = new FrontendDelayTrigger();
			button.AddComponent<UIButton>();
			MenuTween(button, Vector3.zero, false);
			MenuChild(button, priceLabel).AddComponent<UILabel>();
		}

		// The gear shop: one ribbon for each kind of gear, the picked item's name, description and
		// stats, the buy and equip buttons, the price panel the mediator opens, the star lock, and for
		// tattoos their slots and the perks that fill them. Its graph follows the picked item.
		static GameObject MenuGearScreen(GameObject root, FrontendGearMediator mediator)
		{
			GameObject panel = MenuPanel(root, "Panel_Gear");
			panel.AddComponent<FrontendGearPanelSentry>().mediator = mediator;
			PlayMakerFSM graph = panel.AddComponent<PlayMakerFSM>();
			mediator.fsm = graph;
			MenuGearRibbon(panel, "Ribbon_Clothing", mediator, CustomisationPlayer.GearType.Clothing);
			MenuGearRibbon(panel, "Ribbon_Accessories", mediator, CustomisationPlayer.GearType.Accessories);
			MenuGearRibbon(panel, "Ribbon_Tattoos", mediator, CustomisationPlayer.GearType.Tattoos);
			MenuLabel(panel, "Label_GearName").gameObject.AddComponent<FrontendGearNameValue>().mediator = mediator;
			MenuLabel(panel, "Label_GearDescription").gameObject.AddComponent<FrontendGearDescriptionValue>().mediator = mediator;

			GameObject info = MenuChild(panel, "Panel_GearInfo");
			GameObject clothingInfo = MenuChild(info, "Clothing");
			MenuChild(clothingInfo, "Sprite_Armour").AddComponent<UISprite>().gameObject.AddComponent<FrontendGearStatValue>().whichStat = FrontendGearMediator.GearStatEnum.Armour;
			GameObject accessoryInfo = MenuChild(info, "Accessories");
			MenuChild(accessoryInfo, "Sprite_Armour").AddComponent<UISprite>().gameObject.AddComponent<FrontendGearStatValue>().whichStat = FrontendGearMediator.GearStatEnum.Armour;
			GameObject tattooInfo = MenuChild(info, "Tattoos");
			MenuLabel(tattooInfo, "Label_TattooBonus").gameObject.AddComponent<FrontendGearTattooBonusValue>();
			info.AddComponent<FrontendGearInfoPanel>();

			mediator.priceDialogue = MenuChild(panel, "Panel_GearPrice").AddComponent<UIPanel>();
			GameObject price = mediator.priceDialogue.gameObject;
			price.AddComponent<FrontendGearPricePanel>();
			MenuChild(price, "Button_BuyGear").AddComponent<FrontendGearPurchaseButton>();
			MenuGearPrice(price, "Label_GearPriceCoin", FrontendGearPrice.MoneyType.Coins, mediator);
			MenuGearPrice(price, "Label_GearPriceGold", FrontendGearPrice.MoneyType.Gold, mediator);
			MenuChild(MenuChild(price, "DISCOUNTED"), "Label").AddComponent<UILabel>();
			MenuChild(panel, "Button_EquipGear").AddComponent<FrontendGearEquipButton>();

			GameObject starLock = MenuPanel(panel, "Panel_StarLock");
			starLock.AddComponent<MenuShownOnScreen>().shownAs = "Panel_GearStarLock";
			MenuLabel(starLock, "Label_Stars");
			starLock.AddComponent<FrontendGearStarPanel>();
			mediator.starLockPanel = starLock;

			// The picked tattoo: its slots, each with the time its perk has left, and the perks for
			// sale, each with its buy button for the picked slot.
			CustomisationMgr catalogue = CustomisationMgr.GetFromCustomisationCentral();
			GameObject tattooPanel = MenuPanel(panel, "Panel_Tattoo");
			Tattoo tattoo = tattooPanel.AddComponent<Tattoo>();
			int slotCount = 0;
			foreach (CustomisationMgr.GearItem item in catalogue.allTattooItemTypes)
			{
				slotCount = Mathf.Max(slotCount, item.maxSlots);
			}
			TattooSlot[] slots = new TattooSlot[slotCount];
			for (int i = 0; i < slotCount; i++)
			{
				GameObject slotObject = MenuChild(tattooPanel, "TattooSlot_" + (i + 1));
				slots[i] = slotObject.AddComponent<TattooSlot>();
				slots[i].OwningTattoo = tattoo;
				UILabel time = MenuLabel(slotObject, "Label_TimeRemaining");
				time.GetComponent<MenuShownOnScreen>().shownAs = "Label_TattooSlot" + (i + 1) + "_TimeRemaining";
				slots[i].timeRemainingLabel = time.gameObject.AddComponent<TattooTimeRemaining>();
				slots[i].timeRemainingLabel.fsm = graph;
			}
			GameObject perksPanel = MenuPanel(panel, "Panel_TattooPerks");
			TattooPerkContainer perks = perksPanel.AddComponent<TattooPerkContainer>();
			int perkCount = perks.TotalPerks;
			for (int i = 0; i < perkCount; i++)
			{
				GameObject perkObject = MenuChild(perksPanel, "TattooPerk_" + (i + 1));
				TattooPerk perk = perkObject.AddComponent<TattooPerk>();
				perk.purchaseButton = MenuChild(perkObject, "Button_BuyTattooPerk_" + (i + 1)).AddComponent<TattooPerkPurchaseButton>();
				perk.purchaseButton.fsm = graph;
				perk.PerkIndex = i;
			}

			// The graph: a newly picked item shows its kind's part of the info panel, the star lock
			// when the player lacks the stars for it, and a tattoo its slots and perks; a bought
			// tattoo or perk refreshes them.
			System.Action refresh = () =>
			{
				CustomisationPlayer.GearType gearType = mediator.GetCurrentGearType();
				bool isTattoo = gearType == CustomisationPlayer.GearType.Tattoos;
				GameObject shownInfo = isTattoo ? tattooInfo : gearType == CustomisationPlayer.GearType.Clothing ? clothingInfo : accessoryInfo;
				if (info.activeSelf)
				{
					NGUITools.SetActive(shownInfo, true);
				}
				NGUITools.SetActive(starLock, !mediator.isGearOwned && mediator.reference_StarPrice > mediator.reference_PlayerStars);
				NGUITools.SetActive(tattooPanel, isTattoo);
				NGUITools.SetActive(perksPanel, isTattoo && tattoo.IsOwned);
				if (isTattoo)
				{
					tattoo.SetTattooItem(mediator.GetCurrentGearID());
					perks.FinishRefreshingPerks();
					mediator.SelectTattooSlot = Mathf.Clamp(mediator.SelectTattooSlot, 0, Mathf.Max(tattoo.Slots - 1, 0));
					for (int i = 0; i < slots.Length; i++)
					{
						NGUITools.SetActive(slots[i].gameObject, i < tattoo.Slots);
						slots[i].SlotIndex = i;
					}
				}
			};
			graph.On("TriggerItemDataRefresh", refresh);
			graph.On("TriggerGearPurchase", refresh);
			graph.On("PurchaseSuccess", refresh);
			return panel;
		}

		static void MenuGearPrice(GameObject parent, string name, FrontendGearPrice.MoneyType money, FrontendGearMediator mediator)
		{
			FrontendGearPrice price = MenuLabel(parent, name).gameObject.AddComponent<FrontendGearPrice>();
			price.moneyType = money;
			price.mediator = mediator;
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

		// The dojo: its root registers "Panel_Dojo", which the jump button enables, with for each
		// skill its buy button, price, level, progress bars, the effects of a purchase and the hero's
		// bar of that skill. Its graph redraws the level bars when the dojo opens and after each
		// purchase.
		static GameObject MenuDojoScreen(GameObject root, FrontendDojoMediator mediator)
		{
			GameObject dojoRoot = MenuChild(root, "DojoRoot");
			dojoRoot.AddComponent<FrontendDojoUIRoot>();
			dojoRoot.AddComponent<FrontendDojoPanelSentry>().mediator = mediator;
			PlayMakerFSM graph = dojoRoot.AddComponent<PlayMakerFSM>();
			mediator.fsm = graph;
			GameObject panel = MenuPanel(dojoRoot, "Panel_Dojo");
			panel.AddComponent<UIPanel>();
			List<FrontendDojoLevelIndicator> indicators = new List<FrontendDojoLevelIndicator>();
			List<FrontendUniversalHeroBar> heroBars = new List<FrontendUniversalHeroBar>();
			MenuDojoSkill(panel, "Attack", "Power", CustomisationMgr.DojoSkillData.SkillType.Attack, indicators, heroBars);
			MenuDojoSkill(panel, "Defense", "Defense", CustomisationMgr.DojoSkillData.SkillType.Defense, indicators, heroBars);
			System.Action redraw = () =>
			{
				indicators.ForEach(indicator => indicator.RefreshDisplay());
				heroBars.ForEach(heroBar => heroBar.RefreshDisplay());
			};
			MenuChild(panel, "Graph_Dojo").AddComponent<MenuGraphStart>().entered = redraw;
			graph.On("DojoPurchaseMade", redraw);
			return panel;
		}

		static void MenuDojoSkill(GameObject panel, string skill, string discountName, CustomisationMgr.DojoSkillData.SkillType skillType, List<FrontendDojoLevelIndicator> indicators, List<FrontendUniversalHeroBar> heroBars)
		{
			GameObject buy = MenuChild(panel, "Button_Buy" + skill);
			buy.AddComponent<FrontendDojoPurchaseButton>().skillType = skillType;
			buy.AddComponent<FrontendDojoBuyButton>().skillType = skillType;
			buy.AddComponent<FrontendEffectsButtonTrigger>().effects = new[] { MenuChild(buy, "FX_Press").AddComponent<ParticleSystem>() };

			MenuLabel(panel, "Label_DojoPrice" + skill).gameObject.AddComponent<FrontendDojoPrice>().skill = skillType;
			GameObject discount = MenuChild(panel, "DISCOUNTED_" + discountName);
			MenuChild(discount, "Label").AddComponent<UILabel>();
			MenuLabel(panel, "Label_DojoLevel" + skill).gameObject.AddComponent<FrontendDojoLevelLabel>().skillType = skillType;
			MenuChild(panel, "Bar_DojoSkill" + skill).AddComponent<UISprite>().gameObject.AddComponent<FrontendDojoSkillValue>().whichStat = skillType;
			GameObject level = MenuChild(panel, "Bar_DojoLevel" + skill);
			level.AddComponent<UISprite>();
			FrontendDojoLevelIndicator indicator = level.AddComponent<FrontendDojoLevelIndicator>();
			indicator.whichStat = skillType;
			indicator.shadeSprite = MenuChild(panel, "Bar_DojoLevelShade" + skill).AddComponent<UISprite>();
			indicators.Add(indicator);

			GameObject effect = MenuChild(panel, "FX_DojoBuy" + skill);
			FrontendDojoBuyEffect buyEffect = effect.AddComponent<FrontendDojoBuyEffect>();
			buyEffect.whichStat = skillType;
			buyEffect.BuyPartParticles = new[] { MenuChild(effect, "FX_Part1").AddComponent<ParticleSystem>(), MenuChild(effect, "FX_Part2").AddComponent<ParticleSystem>(), MenuChild(effect, "FX_Part3").AddComponent<ParticleSystem>() };

			GameObject heroBar = MenuChild(panel, "HeroBar_" + skill);
			FrontendUniversalHeroBar bar = heroBar.AddComponent<FrontendUniversalHeroBar>();
			bar.skillType = skillType;
			bar.currentFillBar = MenuChild(heroBar, "Sprite_Current").AddComponent<UISprite>();
			bar.modifiedFillBar = MenuChild(heroBar, "Sprite_Next").AddComponent<UISprite>();
			bar.progressLabel = MenuLabel(heroBar, "Label_Progress");
			bar.progressLabel.GetComponent<MenuShownOnScreen>().shownAs = "Label_Hero" + skill;
			bar.nextLabel = MenuLabel(heroBar, "Label_Next");
			heroBars.Add(bar);
		}

		// The supplies: the ribbon of the kinds of supply, the rows of the consumables the shop
		// sells, each with its buy buttons and prices, their pips and arrows.
		static GameObject MenuSuppliesScreen(GameObject root, FrontendConsumablesMediator mediator)
		{
			GameObject panel = MenuPanel(root, "Panel_Supplies");
			panel.AddComponent<FrontendConsumablesPanelSentry>().mediator = mediator;
			GameObject kinds = MenuChild(MenuScroller(panel, "Scroll_SupplyKinds"), "Ribbon_SupplyKinds");
			kinds.AddComponent<UIInfiniteRibbon>();
			FrontendConsumableSelectionPopulator kindButtons = kinds.AddComponent<FrontendConsumableSelectionPopulator>();
			kindButtons.mediator = mediator;
			kindButtons.uiPrefab = MenuPrefab("Frontend/ConsumableButton");
			GameObject grid = MenuChild(MenuScroller(panel, "Scroll_Supplies"), "Grid_Supplies");
			grid.AddComponent<UIGrid>().cellWidth = 400f;
			grid.AddComponent<FrontendConsumablesItemPopulator>().itemRowPrefab = MenuPrefab("Frontend/ConsumableRow");
			MenuChild(panel, "Pips_Supplies").AddComponent<FrontendConsumablesDiscreteScrollPips>().pipPrefab = MenuPrefab("Frontend/Pip");
			MenuChild(panel, "Arrow_SupplyNext").AddComponent<FrontendConsumablesItemArrows>();
			MenuChild(panel, "Arrow_SupplyPrevious").AddComponent<FrontendConsumablesItemArrows>().isLeft = true;
			return panel;
		}

		// The settings: the music and sound checkboxes, and the development options: the build's
		// version, clearing the profile or the money, saving the profile at once.
		static GameObject MenuSettingsScreen(GameObject root)
		{
			GameObject panel = MenuPanel(root, "Panel_Settings");
			GameObject music = MenuChild(panel, "Toggle_Music");
			music.AddComponent<UICheckbox>();
			music.AddComponent<FrontendAudioToggler>().type = AudioManager.Which.Music;
			GameObject sound = MenuChild(panel, "Toggle_Sound");
			sound.AddComponent<UICheckbox>();
			sound.AddComponent<FrontendAudioToggler>().type = AudioManager.Which.SFX;

			GameObject debug = MenuChild(panel, "Panel_DebugOptions");
			// A development build keeps them.
			debug.AddComponent<FrontendDestroyObjectInBuild>().DestroyInNTGoldMaster = false;
			UILabel version = MenuLabel(debug, "Label_Version");
			FrontendDebugDisplay display = version.gameObject.AddComponent<FrontendDebugDisplay>();
			version.gameObject.AddComponent<MenuGraphStart>().entered = () => version.text = display.FullVersionNumber;
			MenuChild(debug, "Button_Debug_ClearAll").AddComponent<FrontendDebugClearPlayerStateButton>().clearState = FrontendDebugClearPlayerStateButton.WhatState.AllState;
			MenuChild(debug, "Button_Debug_ClearMoney").AddComponent<FrontendDebugClearPlayerStateButton>().clearState = FrontendDebugClearPlayerStateButton.WhatState.Money;
			MenuChild(debug, "Button_Debug_ForceSave").AddComponent<FrontendForcePlayerSaveButton>();
			return panel;
		}

		// The perks a player picks before a floor: a panel for each of the first three one-shot perks,
		// with its buy button and its "equipped" mark, filled by the populator; pressing a perk's icon
		// shows its price. Beside them the equipped weapon's name, targets and ammo, and the fight
		// button, which plays the latest floor.
		static void MenuPerksScreen(GameObject root, GameObject playLatest)
		{
			GameObject panel = MenuPanel(root, "Panel_Perks");
			FrontendOneShotConsumablePopulator populator = panel.AddComponent<FrontendOneShotConsumablePopulator>();
			populator.MaxPerks = 3;
			List<CustomisationMgr.ConsumableType> oneShots = new List<CustomisationMgr.ConsumableType>();
			foreach (CustomisationMgr.ConsumableGroup group in CustomisationMapData.GetPersistentInstance().GetAllOneShotPerks())
			{
				oneShots.AddRange(group.consumables);
			}
			for (int perk = 1; perk <= 3; perk++)
			{
				GameObject perkPanel = MenuChild(panel, "Panel_PERK_" + perk);
				UIPanel priceDialogue = perkPanel.AddComponent<UIPanel>();
				perkPanel.AddComponent<FrontendPriceDisplay>();
				MenuLabel(perkPanel, "Label_CURRENCY_CASH").GetComponent<MenuShownOnScreen>().shownAs = "Label_Perk" + perk + "_Cost";
				MenuLabel(perkPanel, "Label_COST_HEADER");
				GameObject icon = MenuChild(perkPanel, "Icon");
				icon.AddComponent<UISprite>();
				FrontendEnablePurchaseDialogue showPrice = icon.AddComponent<FrontendEnablePurchaseDialogue>();
				showPrice.purchaseDialogue = priceDialogue;
				showPrice.itemIndex = perk;
				showPrice.paymentMethod = perk <= oneShots.Count && oneShots[perk - 1].coinPrice == -1 ? Frontend.PaymentMethod.Gold : Frontend.PaymentMethod.Coins;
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

			GameObject weapon = MenuChild(panel, "Panel_PerkWeaponInfo");
			MenuLabel(weapon, "Label_WEAPON_NAME");
			MenuLabel(MenuChild(weapon, "TargetCount"), "Label_AMOUNT").GetComponent<MenuShownOnScreen>().shownAs = "Label_PerkWeaponTargets";
			MenuLabel(MenuChild(weapon, "Ammo"), "Label_AMOUNT").GetComponent<MenuShownOnScreen>().shownAs = "Label_PerkWeaponAmmo";
			weapon.AddComponent<FrontendOneShotWeaponInfo>();
			MenuChild(panel, "BoostInfo").AddComponent<FrontendBoostGUIInfo>();
			MenuChild(panel, "Button_PerksFight").AddComponent<FrontendArbitaryRedirectSequence>().redirectTargets = new[] { playLatest };
			MenuJumpButton(root, "Button_JumpToPerks", panel, new GameObject[0]);
		}

		// The screen a finished floor comes back to: the floor's money counts up, then the score; the
		// done button pays the money, and once the coins have counted up the XP is awarded and a
		// level-up shows its panel, then a finished tower, a finished district and a newly unlocked
		// tower show theirs. The floor's stars fill, the records and bonuses light their icons; the
		// skip button hurries the screen; after a failure the retry button plays the floor again.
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
			xpBar.AddComponent<FightShownOnScreen>();

			FrontendRewardMoneyCounterUpper score = MenuCounter(panel, "Stat_Score", FrontendRewardMediator.SubtotalType.TotalScore, FrontendRewardMediator.WhatFinished.NotApplicable);
			FrontendRewardMoneyCounterUpper floorMoney = MenuCounter(panel, "Stat_FloorMoney", FrontendRewardMediator.SubtotalType.FloorMoney, FrontendRewardMediator.WhatFinished.FloorCount);
			floorMoney.fsm.On("MoneyFinished", () => score.SendMessage("OnClick"));
			MenuCounter(panel, "Stat_FailureMoney", FrontendRewardMediator.SubtotalType.FloorFailureMoney, FrontendRewardMediator.WhatFinished.FloorFailureCount);

			// The floor's score targets, written once the floor's money has counted.
			GameObject targets = MenuChild(panel, "Panel_ScoreRewards");
			for (int i = 1; i <= 3; i++)
			{
				MenuLabel(targets, "Label_BestScore_" + i);
				MenuLabel(targets, "Label_RewardScore_" + i);
			}
			targets.AddComponent<FrontendScoreRewardPanel>();
			floorMoney.fsm.On("MoneyFinished", () =>
			{
				FrontendReportCard card = mediator.GetReportCard();
				FrontendScoreRewardPanel.SetUI(card.district, card.tower, card.floor, card.isReplayPlay);
			});
			MenuNoisyIcon(panel, "Icon_ScoreRecord", FrontendRewardNoisyIcon.Condition.ScoreRecord);
			MenuNoisyIcon(panel, "Icon_TimeRecord", FrontendRewardNoisyIcon.Condition.TimeRecord);
			MenuNoisyIcon(panel, "Icon_TattooCashBonus", FrontendRewardNoisyIcon.Condition.TattooCashBonus);
			MenuNoisyIcon(panel, "Icon_TotalCashBonus", FrontendRewardNoisyIcon.Condition.TotalCashBonus);
			// The floor's stars, up to the five of the map's ranking: once the floor's money has
			// counted, as many as the floor earned fill one after another, each ending on its tween.
			GameObject starRow = MenuChild(panel, "Panel_Stars");
			List<FrontendRewardStar> stars = new List<FrontendRewardStar>();
			for (int i = 1; i <= 5; i++)
			{
				GameObject starObject = MenuChild(starRow, "Star_" + i);
				MenuChild(starObject, "Sprite_Filled").AddComponent<UISprite>();
				MenuTween(starObject, new Vector3(0f, 20f, 0f), false);
				FrontendRewardStar star = starObject.AddComponent<FrontendRewardStar>();
				star.starOrder = i;
				star.timeToFill = 0.3f;
				star.effectsOnStart = new[] { MenuChild(starObject, "FX_StarFill").AddComponent<ParticleSystem>() };
				stars.Add(star);
			}
			floorMoney.fsm.On("MoneyFinished", () => floorMoney.fsm.StartCoroutine(MenuFillStars(stars, mediator.GetReportCard().starCount)));
			// The money paid, counting down as it goes into the wallet.
			GameObject paid = MenuChild(panel, "Stat_MoneyPaid");
			MenuLabel(paid, "Label_STAT_CASHAMOUNT").GetComponent<MenuShownOnScreen>().shownAs = "Stat_MoneyPaid";
			paid.AddComponent<FrontendMoneyCountdown>();
			MenuChild(panel, "Button_RewardSkip").AddComponent<FrontendRewardSkipButton>();
			GameObject retry = MenuChild(panel, "Button_Retry");
			retry.AddComponent<FrontendResolveConsumables>();
			retry.AddComponent<FrontendRestartLevel>();

			MenuChild(panel, "Button_RewardDone").AddComponent<FrontendRewardScreenDoneButton>();
			GameObject levelUp = MenuPanel(panel, "Panel_LevelUp");
			levelUp.AddComponent<MenuShownOnScreen>().shownAs = "Panel_LevelUp";
			GameObject levelUpDone = MenuChild(levelUp, "Button_LevelUp");
			levelUpDone.AddComponent<FrontendRewardLevelUpButton>().delay = new FrontendDelayTrigger();
			levelUpDone.AddComponent<FrontendArbitaryEnabler>().stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = levelUp, action = FrontendArbitaryEnabler.Action.Disable } };
			GameObject towerComplete = MenuPanel(panel, "Panel_TowerComplete");
			towerComplete.AddComponent<MenuShownOnScreen>().shownAs = "Panel_TowerComplete";
			FrontendMoneyCounterUpper towerGold = MenuGoldCounter(towerComplete, "Stat_TowerGold");
			MenuLabel(towerComplete, "Label_TowerGold").gameObject.AddComponent<FrontendRewardMoneyValue>().moneyValue = FrontendRewardMoneyValue.RewardValue.TowerCompleteGold;
			GameObject towerDone = MenuChild(towerComplete, "Button_TowerComplete");
			towerDone.AddComponent<FrontendRewardTowerCompleteButton>().delay = new FrontendDelayTrigger();
			MenuCloseAfter(towerDone, towerComplete);

			// A finished district: its panel slides in, then its gold counts up.
			GameObject districtComplete = MenuPanel(panel, "Panel_DistrictComplete");
			districtComplete.AddComponent<MenuShownOnScreen>().shownAs = "Panel_DistrictComplete";
			MenuLabel(districtComplete, "Label_DistrictGold").gameObject.AddComponent<FrontendRewardMoneyValue>().moneyValue = FrontendRewardMoneyValue.RewardValue.DistrictCompleteGold;
			FrontendMoneyCounterUpper districtCounter = MenuGoldCounter(districtComplete, "Stat_DistrictGold");
			GameObject countGold = MenuChild(districtComplete, "Graph_DistrictGold");
			PlayMakerFSM countGraph = countGold.AddComponent<PlayMakerFSM>();
			countGold.AddComponent<MenuNguiEvents>().fsm = countGraph;
			countGraph.On(MenuNguiEvents.ClickEvent, () => districtCounter.TargetValue = mediator.districtCompleteGold);
			MenuTween(districtComplete, new Vector3(0f, 720f, 0f), true);
			FrontendTweenerListener slid = districtComplete.AddComponent<FrontendTweenerListener>();
			slid.firingDirection = FrontendTweenerListener.Direction.Forward;
			slid.triggeredOnTweenStart = new FrontendTweenerListener.Triggerable[0];
			slid.triggeredOnTweenEnd = new[] { new FrontendTweenerListener.Triggerable { button = countGold } };
			GameObject districtDone = MenuChild(districtComplete, "Button_DistrictComplete");
			districtDone.AddComponent<FrontendRewardDistrictCompleteButton>().delay = new FrontendDelayTrigger();
			MenuCloseAfter(districtDone, districtComplete);

			// A newly unlocked tower, and the district it opens.
			GameObject unlocked = MenuPanel(panel, "Panel_TowerUnlocked");
			unlocked.AddComponent<MenuShownOnScreen>().shownAs = "Panel_TowerUnlocked";
			MenuLabel(unlocked, "Label_NextTower").gameObject.AddComponent<FrontendRewardNextUnlockedValue>().nextUnlocked = FrontendRewardNextUnlockedValue.UnlockedItem.Tower;
			MenuLabel(unlocked, "Label_NextDistrict").gameObject.AddComponent<FrontendRewardNextUnlockedValue>().nextUnlocked = FrontendRewardNextUnlockedValue.UnlockedItem.District;
			GameObject unlockDone = MenuChild(unlocked, "Button_UnlockComplete");
			unlockDone.AddComponent<FrontendUnlockCompleteButton>().delay = new FrontendDelayTrigger();
			MenuCloseAfter(unlockDone, unlocked);

			PlayMakerFSM graph = panel.AddComponent<PlayMakerFSM>();
			FrontendMoneyValue coins = root.transform.Find("TopBar/Label_Coins").GetComponent<FrontendMoneyValue>();
			coins.fsmsToInform = new[] { graph };
			graph.On("OnCashFillFinish", () =>
			{
				if (panel.activeInHierarchy && !xpReward.IsXPComplete)
				{
					xpReward.AwardXP();
					graph.StartCoroutine(MenuAfterXP(xpReward, mediator, levelUp, towerComplete, towerGold, districtComplete, unlocked));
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
		// a completed tower shows its panel and counts its gold; a completed district shows its
		// panel once the tower's is closed, and then, as the mediator's states go, a newly unlocked
		// tower shows its own unless a finished tower alone led to it.
		static IEnumerator MenuAfterXP(FrontendRewardXP xp, FrontendRewardMediator mediator, GameObject levelUp, GameObject towerComplete, FrontendMoneyCounterUpper towerGold, GameObject districtComplete, GameObject unlocked)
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
				towerGold.TargetValue = mediator.towerCompleteGold;
				while (towerComplete.activeSelf)
				{
					yield return null;
				}
			}
			if (mediator.HasCompletedDistrict)
			{
				NGUITools.SetActive(districtComplete, true);
				UITweener slide = districtComplete.GetComponent<UITweener>();
				slide.Reset();
				slide.Play(true);
				while (districtComplete.activeSelf)
				{
					yield return null;
				}
			}
			if (mediator.IsNewTowerUnlocked && (!mediator.HasCompletedTower || mediator.HasCompletedDistrict))
			{
				NGUITools.SetActive(unlocked, true);
			}
		}

		static IEnumerator MenuFillStars(List<FrontendRewardStar> stars, int earned)
		{
			foreach (FrontendRewardStar star in stars)
			{
				if (star.GetStarNumber() > earned)
				{
					yield break;
				}
				while (!star.IsStarWorkDone(false))
				{
					yield return null;
				}
				Debug.Log("[screen] Star_" + star.GetStarNumber() + " filled");
			}
		}

		// A panel's done button also closes the panel, a moment after its own click has acted.
		static void MenuCloseAfter(GameObject button, GameObject panel)
		{
			FrontendArbitaryEnabler close = button.AddComponent<FrontendArbitaryEnabler>();
			close.stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = panel, action = FrontendArbitaryEnabler.Action.Disable } };
			close.delay = new FrontendDelayTrigger { time = 0.1f };
		}

		// A reward icon that plays its tween when its record or bonus is reached.
		static void MenuNoisyIcon(GameObject panel, string name, FrontendRewardNoisyIcon.Condition condition)
		{
			GameObject icon = MenuChild(panel, name);
			icon.AddComponent<UISprite>();
			MenuTween(icon, new Vector3(0f, -40f, 0f), false);
			icon.AddComponent<FrontendRewardNoisyIcon>().whatFiresMe = condition;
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

		// A counter of the gold a finished tower or district pays, counting up to the target the
		// reward graph gives it.
		static FrontendMoneyCounterUpper MenuGoldCounter(GameObject panel, string name)
		{
			GameObject stat = MenuChild(panel, name);
			MenuLabel(stat, "Label_STAT_CASHAMOUNT").GetComponent<MenuShownOnScreen>().shownAs = name;
			FrontendMoneyCounterUpper counter = stat.AddComponent<FrontendMoneyCounterUpper>();
			counter.moneyLerper = new IntLerper { duration = 0.5f };
			counter.fsm = stat.AddComponent<PlayMakerFSM>();
			return counter;
		}

		// The character screen: the hero on its stand turns when dragged, seen through the viewer's
		// camera, and the screen's buttons hide while a drag lasts; beside it the buffs the player
		// has running, and the screenshot button, which shows the shot with its share panel.
		static FrontendCharacterPinchZoomRotatePan MenuCharacterScreen(GameObject root, GameObject viewer)
		{
			// The hero's stage stands apart from the menu's widgets.
			viewer.transform.position = new Vector3(20f, 0f, 0f);
			GameObject cameraObject = MenuChild(viewer, "Camera_CharacterViewer");
			Camera camera = cameraObject.AddComponent<Camera>();
			cameraObject.transform.localPosition = new Vector3(0f, 1f, -1f);
			cameraObject.AddComponent<FrontendCameraCaptureScreenshot>();
			// The capture writes its shots to the screenshots folder that sits beside the game's
			// data folder in the project.
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Application.dataPath, "..", "screenshots"));
			GameObject dragTarget = MenuChild(viewer, "DragTarget");
			dragTarget.transform.localPosition = new Vector3(0f, 1f, 0f);
			dragTarget.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
			dragTarget.AddComponent<FrontendDragRotateYAxis>().revolver = viewer;
			dragTarget.AddComponent<PlayMakerFSM>();
			dragTarget.AddComponent<DragDetector>();
			MenuChild(viewer, "Sprite_Shadow").AddComponent<UISprite>().gameObject.AddComponent<FrontendBillboard>();

			GameObject screen = MenuChild(root, "CharacterScreen");
			GameObject buffs = MenuChild(screen, "Panel_Buffs");
			for (int i = 1; i <= 11; i++)
			{
				string slot = "Buff" + (i < 10 ? "0" : "") + i;
				GameObject buff = MenuChild(buffs, slot);
				MenuChild(buff, "Sprite_" + slot).AddComponent<UISprite>().gameObject.AddComponent<MenuShownOnScreen>().shownAs = "Sprite_" + slot;
				MenuLabel(buff, "Label_Limit").GetComponent<MenuShownOnScreen>().shownAs = "Label_" + slot + "_Limit";
				buff.SetActive(false);
			}
			buffs.AddComponent<FrontendBuffsView>();
			FrontendCharacterScreenshotButton shot = MenuChild(screen, "Button_Screenshot").AddComponent<FrontendCharacterScreenshotButton>();
			shot.screenshotCamera = camera;
			shot.buttonBlocker = MenuPanel(screen, "Blocker_Screenshot");
			shot.socialPanel = MenuPanel(screen, "Panel_ScreenshotShare");
			shot.socialPanel.AddComponent<MenuShownOnScreen>().shownAs = "Panel_ScreenshotShare";
			shot.previewTexture = MenuPanel(screen, "Texture_ScreenshotPreview");
			shot.previewTexture.AddComponent<UITexture>();

			GameObject show = MenuChild(root, "Buttons_ShowCharacterScreen");
			show.AddComponent<FrontendArbitaryEnabler>().stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = screen, action = FrontendArbitaryEnabler.Action.Enable } };
			GameObject hide = MenuChild(root, "Buttons_HideCharacterScreen");
			hide.AddComponent<FrontendArbitaryEnabler>().stateChangers = new[] { new FrontendArbitaryEnabler.EnablableThing { stateChanger = screen, action = FrontendArbitaryEnabler.Action.Disable } };
			FrontendCharViewerHideShowGUIElements hider = viewer.AddComponent<FrontendCharViewerHideShowGUIElements>();
			hider.landscapeButtons_Show = show;
			hider.landscapeButtons_Hide = hide;

			FrontendCharacterPinchZoomRotatePan turner = viewer.AddComponent<FrontendCharacterPinchZoomRotatePan>();
			turner.revolver = viewer;
			turner.dragTargetRequired = dragTarget;
			turner.charViewerCamera = camera;
			turner.guiHider = hider;
			turner.allowRotateLandscape = true;
			turner.BarMask_TopValue = 0.15f;
			turner.BarMask_BottomValue = 0.15f;
			turner.rotationSpeedClamp = 0.1f;
			return turner;
		}

		// The value packs: a ribbon of the packs the catalogue offers, each with what it holds, its
		// price and its buy button; the page dots, the weapon on show, the back button (to the shop
		// last opened) and the close button, which slides the screen out. The screen's graph writes
		// the packs' prices and marks those sold out.
		static GameObject MenuValuePacksScreen(GameObject root, FrontendCharacterWeaponEquipper equipper)
		{
			GameObject panel = MenuPanel(root, "Panel_ValuePacks");
			panel.AddComponent<MenuShownOnScreen>().shownAs = "Panel_ValuePacks";
			PlayMakerFSM graph = panel.AddComponent<PlayMakerFSM>();
			GameObject scroll = MenuScroller(panel, "Scroll_ValuePacks");
			GameObject grid = MenuChild(scroll, "Grid_ValuePacks");
			grid.AddComponent<UIGrid>().cellWidth = 400f;
			UITweener gridIn = MenuTween(grid, new Vector3(0f, -100f, 0f), false);
			grid.AddComponent<FrontendSelectorScroller>().fsm = graph;
			grid.AddComponent<ValuePackBuyer>().weaponEquipper = equipper;

			CustomisationMgr catalogue = CustomisationMgr.GetFromCustomisationCentral();
			List<FrontendValuePack> packs = new List<FrontendValuePack>();
			UISprite[] dots = new UISprite[catalogue.allValuePacks.Count];
			GameObject pageDots = MenuChild(panel, "PageDots");
			for (int i = 0; i < catalogue.allValuePacks.Count; i++)
			{
				GameObject entry = MenuChild(grid, "ValuePack_" + (i + 1));
				FrontendSelectorButton selector = entry.AddComponent<FrontendSelectorButton>();
				selector.fsm = graph;
				selector.index = i;
				FrontendValuePack pack = entry.AddComponent<FrontendValuePack>();
				pack.purchaseButton = MenuChild(entry, "Button_BuyValuePack_" + (i + 1)).AddComponent<FrontendPurchaseButton>();
				pack.purchaseButton.fsm = graph;
				pack.SetItemIndex = i;
				UILabel title = MenuLabel(entry, "Label_NAME");
				title.GetComponent<MenuShownOnScreen>().shownAs = "Label_ValuePack" + (i + 1) + "_Name";
				title.text = Localization.instance.Get(pack.Name);
				MenuLabel(entry, "Label_PRICE").GetComponent<MenuShownOnScreen>().shownAs = "Label_ValuePack" + (i + 1) + "_Price";
				GameObject soldOut = MenuChild(entry, "Sprite_SOLDOUT");
				soldOut.AddComponent<MenuShownOnScreen>().shownAs = "ValuePack" + (i + 1) + "_SoldOut";
				soldOut.SetActive(false);
				MenuValuePackContents(entry, pack, i);
				// The pack's sparkle, played now and then.
				GameObject sparkle = MenuChild(entry, "Sprite_Sparkle");
				sparkle.AddComponent<UISprite>();
				sparkle.AddComponent<UISpriteAnimation>().namePrefix = "pack_sparkle_";
				sparkle.AddComponent<FrontendSpriteAnimationTrigger>();
				packs.Add(pack);
				dots[i] = MenuChild(pageDots, "Dot_" + (i + 1)).AddComponent<UISprite>();
			}
			FrontendCurrencyPageMarker marker = pageDots.AddComponent<FrontendCurrencyPageMarker>();
			marker.pageDots = dots;
			marker.parentPanel = scroll.GetComponent<UIDraggablePanel>();
			marker.panelsPerPage = 1;

			System.Action refresh = () =>
			{
				foreach (FrontendValuePack pack in packs)
				{
					pack.transform.Find("Label_PRICE").GetComponent<UILabel>().text = pack.HasDiscount ? pack.DiscountPriceString : pack.OriginalPriceString;
					pack.transform.Find("Sprite_SOLDOUT").gameObject.SetActive(!pack.IsPurchasable);
				}
			};
			graph.On("OnPurchaseSucceeded", refresh);
			GameObject redraw = MenuChild(panel, "Graph_ValuePacks");
			redraw.AddComponent<MenuGraphStart>().entered = refresh;

			// The screen slides in, then the ribbon rises.
			MenuTween(panel, new Vector3(1280f, 0f, 0f), true);
			FrontendTweenSequence then = panel.AddComponent<FrontendTweenSequence>();
			then.nextTween = gridIn;
			then.auxillaryNextTweens = new UITweener[0];
			FrontendTweenerListener slid = panel.AddComponent<FrontendTweenerListener>();
			slid.firingDirection = FrontendTweenerListener.Direction.Forward;
			slid.triggeredOnTweenStart = new FrontendTweenerListener.Triggerable[0];
			slid.triggeredOnTweenEnd = new FrontendTweenerListener.Triggerable[0];

			GameObject close = MenuChild(panel, "Button_CloseValuePacks");
			FrontendNTButtonTween slideOut = close.AddComponent<FrontendNTButtonTween>();
			slideOut.tweenTarget = panel;
			slideOut.playDirection = AnimationOrTween.Direction.Reverse;
			slideOut.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
			return panel;
		}

		// What a pack holds, each shown from the pack's own lists: its vest, tattoo, weapon (with the
		// upgrade when it names one), attachment and patterns, and the weapon itself on show.
		static void MenuValuePackContents(GameObject entry, FrontendValuePack pack, int packIndex)
		{
			pack.ResetIndices = 0;
			MenuPackItem<FrontendVest>(entry, "Item_Vest", pack.NextVestIndex, null);
			MenuPackItem<FrontendTattoo>(entry, "Item_Tattoo", pack.NextTattooIndex, null);
			int weaponIndex = pack.NextWeaponIndex;
			int upgradeIndex = pack.NextWeaponUpgradeIndex;
			FrontendWeapon weapon = MenuPackItem<FrontendWeapon>(entry, "Item_Weapon", weaponIndex, null);
			if (weapon != null)
			{
				weapon.weaponUpgradeIndex = upgradeIndex;
			}
			MenuPackItem<FrontendAttachment>(entry, "Item_Attachment", pack.NextWeaponAttachmentIndex, item => item.ValuePackIndex = packIndex);
			if (pack.PatternCount > 0)
			{
				MenuPackItem<FrontendPattern>(entry, "Item_Pattern", packIndex, item => item.PatternIndex = 0);
				MenuPackItem<FrontendValuePackPattern>(entry, "Item_PackPattern", packIndex, null);
			}
			if (weapon != null)
			{
				CustomisationMgr.WeaponType weaponType = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[weaponIndex];
				CustomWeaponAssembler onShow = MenuChild(entry, "Weapon_OnShow").AddComponent<CustomWeaponAssembler>();
				onShow.weaponName = weaponType.GetFrontendName(weaponType.uniqueTag, upgradeIndex + 1);
				onShow.categories = new[] { "BaseMesh" };
				List<CustomisationMgr.WeaponPattern> patterns = upgradeIndex < 0 ? weaponType.patterns : weaponType.upgrades[upgradeIndex].patterns;
				onShow.elementMaterialNames = new[] { patterns[0].skinNameFrontend };
			}
		}

		static T MenuPackItem<T>(GameObject entry, string name, int index, System.Action<T> before) where T : FrontendItem
		{
			if (index < 0)
			{
				return null;
			}
			GameObject view = MenuChild(entry, name);
			T item = view.AddComponent<T>();
			if (before != null)
			{
				before(item);
			}
			item.SetItemIndex = index;
			UILabel label = MenuLabel(view, "Label_NAME");
			label.GetComponent<MenuShownOnScreen>().shownAs = entry.name + "_" + name;
			label.text = Localization.instance.Get(item.Name);
			return item;
		}

		// Back navigation: the shops' jump buttons are remembered as they are pressed, and the back
		// button presses the last one again.
		static void MenuBackNavigation(GameObject root, GameObject backScreen, params string[] shopButtons)
		{
			FrontendBackLocationTracker tracker = MenuChild(root, "BackLocationTracker").AddComponent<FrontendBackLocationTracker>();
			foreach (string name in shopButtons)
			{
				root.transform.Find(name).gameObject.AddComponent<FrontendBackLocationSave>().backLocationTracker = tracker;
			}
			MenuChild(backScreen, "Button_Back").AddComponent<FrontendBackContextSensitive>().backLocationTracker = tracker;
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

		// A sliding tween: from the given offset to the object's place, played on enable or held.
		static UITweener MenuTween(GameObject target, Vector3 from, bool playing)
		{
			TweenPosition tween = target.AddComponent<TweenPosition>();
			tween.from = from;
			tween.to = Vector3.zero;
			tween.duration = 0.25f;
			tween.enabled = playing;
			return tween;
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
		// send, and its close button ("Button_CloseCoinFailure") hides it again.
		static GameObject MenuFailurePanel(GameObject parent, string name, string shown, string trigger)
		{
			GameObject holder = MenuChild(parent, name);
			GameObject panel = MenuPanel(holder, shown);
			panel.AddComponent<MenuShownOnScreen>().shownAs = shown;
			MenuCloseAfter(MenuChild(panel, "Button_Close" + name.Replace("Panel", "")), panel);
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

		// A graph's start state: entered each time its object is enabled, and left each time it is
		// disabled.
		public class MenuGraphStart : MonoBehaviour
		{
			public System.Action entered;
			public System.Action left;

			void OnEnable()
			{
				if (entered != null)
				{
					entered();
				}
			}

			void OnDisable()
			{
				if (left != null)
				{
					left();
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
