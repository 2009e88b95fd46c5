// The floor HUD's objectives, stars and pause parts (Scenes.Levels.cs builds the HUD): the timer's
// running-out warning, the floor's three stars and the score bar, the pause keys, what the pause
// menu shows (the player's figures so far, the floor's objectives) and its restart button, the
// objective pop-up, the objectives' intro and score panels that ObjectiveManager fires, the health
// wait on the revive panel, and the HUD copy of the front end's menu bar (in-game purchase,
// not-enough-gold popup, back key, its pause button hidden).
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		const int ObjectiveRows = 3;

		static partial void AddFloorHudObjectives(GameObject hud, GameObject panel, PlayMakerFSM fsm)
		{
			bool campaign = SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Campaign;
			GameObject pauseMenu = hud.transform.Find("Panel_PauseMenu").gameObject;
			ObjectivesTimer(panel);
			ObjectivesPauseKeys(hud, panel, pauseMenu, fsm);
			ObjectivesPauseMenu(pauseMenu, campaign);
			ObjectivesNotifier(panel);
			if (campaign)
			{
				// The floor's three stars, kept from the floor's start: the score target, the time
				// target, not being hit.
				GameObject stars = LevelChild(panel, "Stars");
				ObjectivesStar<HUDScoreStar>(stars, "Star_Score", "Label_StarScore");
				ObjectivesStar<HUDTimeStar>(stars, "Star_Time", "Label_StarTime");
				ObjectivesStar<HUDHitsStar>(stars, "Star_Hits", "Label_StarHits");
				// The score still wanted for the score star, filling as the score rises.
				GameObject bar = LevelChild(panel, "ScoreBar");
				HUDObjectiveScoreBar scoreBar = bar.AddComponent<HUDObjectiveScoreBar>();
				scoreBar.progressBar = ObjectivesSprite(bar, "Sprite_ScoreFill");
				scoreBar.progressLabel = MetaLabel(bar, "Label_TargetScore");
				scoreBar.progressLabel.gameObject.AddComponent<LevelShownOnScreen>();
			}
			ObjectivesIntro(hud);
			ObjectivesOutro(hud);

			// While the revive panel is up: how long until the player's health is enough to play.
			GameObject revive = hud.transform.Find("Panel_Revive").gameObject;
			MetaLabel(revive, "Label_HealthTimeRemaining").gameObject.AddComponent<FrontendHealthTimeRemainingValue>();

			hud.AddComponent<ObjectivesMenuBar>();
		}

		// The seconds left flash once fewer than five remain.
		static void ObjectivesTimer(GameObject panel)
		{
			GameObject time = panel.transform.Find("Timer/Label_Time").gameObject;
			HUDTimeDisplayModifier modifier = time.AddComponent<HUDTimeDisplayModifier>();
			TweenAlpha flash = time.AddComponent<TweenAlpha>();
			flash.from = 1f;
			flash.to = 0.3f;
			flash.duration = 0.5f;
			flash.style = UITweener.Style.PingPong;
			flash.enabled = false;
			modifier.tweeners = new UITweener[] { flash };
		}

		// The back (Escape) and menu keys: the HUD's graph opens the pause menu as the pause button
		// does, or resumes as the resume button does.
		static void ObjectivesPauseKeys(GameObject hud, GameObject panel, GameObject pauseMenu, PlayMakerFSM fsm)
		{
			hud.AddComponent<PauseMenuKeycodeDetector>();
			GameObject pause = panel.transform.Find("Button_Pause").gameObject;
			GameObject resume = pauseMenu.transform.Find("Button_Resume").gameObject;
			fsm.On("Paused", () => pause.SendMessage("OnClick"));
			fsm.On("Resume", () => resume.SendMessage("OnClick"));
		}

		// The pause menu: on a campaign floor a restart that asks for stamina; the player's
		// figures, written as the menu opens; the floor's objectives with their progress.
		static void ObjectivesPauseMenu(GameObject pauseMenu, bool campaign)
		{
			if (campaign)
			{
				GameObject restart = LevelChild(pauseMenu, "Button_Restart");
				restart.AddComponent<FrontendStaminaConditionAction>();
				restart.AddComponent<HUDStaminaFailAction>();
				restart.AddComponent<FrontendRestartLevel>();
			}

			GameObject stats = LevelChild(pauseMenu, "Stats");
			HUDStatTracker tracker = stats.AddComponent<HUDStatTracker>();
			UILabel score = ObjectivesShownLabel(stats, "Label_StatScore");
			UILabel elapsed = ObjectivesShownLabel(stats, "Label_StatTime");
			UILabel killed = ObjectivesShownLabel(stats, "Label_StatEnemiesKilled");
			UILabel combos = ObjectivesShownLabel(stats, "Label_StatCombos");
			UILabel highest = ObjectivesShownLabel(stats, "Label_StatHighestHits");
			UILabel punches = ObjectivesShownLabel(stats, "Label_StatPunches");
			UILabel kicks = ObjectivesShownLabel(stats, "Label_StatKicks");
			UILabel evades = ObjectivesShownLabel(stats, "Label_StatEvades");
			UILabel gunKills = ObjectivesShownLabel(stats, "Label_StatGunKills");
			stats.AddComponent<MenuGraphStart>().entered = () =>
			{
				score.text = tracker.CurrentScore;
				elapsed.text = tracker.TimeElapsedString;
				killed.text = campaign ? tracker.EnemiesKilledString : tracker.EnemiesKilledStringNoTotal;
				combos.text = tracker.NumCombos.ToString();
				highest.text = tracker.HighestHitCount.ToString();
				punches.text = tracker.NumPunches.ToString();
				kicks.text = tracker.NumKicks.ToString();
				evades.text = tracker.NumEvades.ToString();
				gunKills.text = tracker.NumGunKills.ToString();
			};

			GameObject objectives = LevelChild(pauseMenu, "Objectives");
			HUDObjectivesDetailsMenu details = objectives.AddComponent<HUDObjectivesDetailsMenu>();
			details.DescriptionLabels = new UILabel[ObjectiveRows];
			details.progressBars = new HUDObjectiveProgressBar[ObjectiveRows];
			details.successTicks = new UISprite[ObjectiveRows];
			details.comboGuides = new HUDComboGuide[ObjectiveRows];
			details.borders = new UISprite[ObjectiveRows];
			for (int i = 0; i < ObjectiveRows; i++)
			{
				GameObject row = LevelChild(objectives, "Objective_" + (i + 1));
				details.DescriptionLabels[i] = MetaLabel(row, "Label_Description");
				details.progressBars[i] = ObjectivesProgressBar<HUDObjectiveProgressBar>(row);
				details.successTicks[i] = ObjectivesSprite(row, "Sprite_Tick");
				details.comboGuides[i] = LevelChild(row, "Button_ComboGuide").AddComponent<HUDComboGuide>();
				details.borders[i] = ObjectivesSprite(row, "Sprite_Border");
			}
		}

		static T ObjectivesStar<T>(GameObject parent, string name, string label) where T : HUDStatStar
		{
			GameObject star = LevelChild(parent, name);
			T stat = star.AddComponent<T>();
			stat.starSprite = ObjectivesSprite(star, "Sprite_Star");
			stat.starSprite.gameObject.AddComponent<ObjectivesStarShownOnScreen>();
			stat.label = ObjectivesShownLabel(star, label);
			return stat;
		}

		// A challenge's or an objective's progress: its label and its filled sprite.
		static T ObjectivesProgressBar<T>(GameObject parent) where T : HUDProgressBar
		{
			T bar = LevelChild(parent, "ProgressBar").AddComponent<T>();
			bar.progressLabel = MetaLabel(bar.gameObject, "Label_Progress");
			bar.progressBar = ObjectivesSprite(bar.gameObject, "Sprite_Fill");
			return bar;
		}

		// The pop-up that slides in when an objective of the floor moves on.
		static void ObjectivesNotifier(GameObject panel)
		{
			GameObject notifierObject = LevelChild(panel, "HUD_ObjectiveNotifier");
			HUDObjectiveNotifier notifier = notifierObject.AddComponent<HUDObjectiveNotifier>();
			notifier.tweeners = new ChallengeTweener[] { ObjectivesNotifierPopup<HUDObjectiveProgressBar>(notifierObject, "Popup_Objective") };
		}

		// A notifier's pop-up, hidden until it slides in with its title and progress, stays two
		// seconds and slides out.
		static ChallengeTweener ObjectivesNotifierPopup<T>(GameObject notifier, string name) where T : HUDProgressBar
		{
			GameObject popup = LevelChild(notifier, name);
			popup.SetActive(false);
			ChallengeTweener tweener = new ChallengeTweener();
			tweener.tweener = popup.AddComponent<TweenPosition>();
			tweener.tweener.duration = 0.3f;
			tweener.tweener.enabled = false;
			tweener.WaitDelay = 2f;
			tweener.progressBar = ObjectivesProgressBar<T>(popup);
			tweener.titleLabel = MetaLabel(popup, "Label_Title");
			return tweener;
		}

		// The objectives' intro: ObjectiveManager fires it, and it holds the game until its start
		// button is pressed.
		static void ObjectivesIntro(GameObject hud)
		{
			GameObject intro = LevelChild(hud, "Objectives_Intro");
			HUDIntroObjectiveDisplay display = intro.AddComponent<HUDIntroObjectiveDisplay>();
			GameObject panel = LevelChild(intro, "Panel_ObjectivesIntro");
			display.objectiveDisplayPanel = panel;
			display.objectiveCollider = LevelChild(intro, "Collider_ObjectivesIntro");
			display.objectiveCollider.AddComponent<BoxCollider>();
			display.MainObjectiveNameLabel = MetaLabel(panel, "Label_MainObjective");
			display.NumSubobjectives = ObjectiveRows;
			display.SubObjectiveNameLabel = new UILabel[ObjectiveRows];
			display.SubObjectiveRewardLabel = new UILabel[ObjectiveRows];
			display.SubObjectiveBox = new UISprite[ObjectiveRows];
			display.comboDetailButtons = new HUDComboGuide[ObjectiveRows];
			for (int i = 0; i < ObjectiveRows; i++)
			{
				GameObject row = LevelChild(panel, "Objective_" + (i + 1));
				display.SubObjectiveNameLabel[i] = MetaLabel(row, "Label_Name");
				display.SubObjectiveRewardLabel[i] = MetaLabel(row, "Label_Reward");
				display.SubObjectiveBox[i] = ObjectivesSprite(row, "Sprite_Box");
				display.comboDetailButtons[i] = LevelChild(row, "Button_ComboGuide").AddComponent<HUDComboGuide>();
			}
			LevelChild(panel, "Button_ObjectivesStart").AddComponent<HUDCancelObjectiveDisplay>().parentDisplay = intro;
			panel.SetActive(false);
			display.objectiveCollider.SetActive(false);
		}

		// The objectives' score panel at the floor's end: its tweens run in a chain (the title,
		// then the stars, each filling in turn, then the new record), a tap on the screen skips
		// them, and the continue button skips, then closes it.
		static void ObjectivesOutro(GameObject hud)
		{
			GameObject outro = LevelChild(hud, "Objectives_Outro");
			HUDObjectiveDisplay display = outro.AddComponent<HUDObjectiveDisplay>();
			GameObject panel = LevelChild(outro, "Panel_ObjectivesOutro");
			display.objectiveDisplayPanel = panel;
			display.objectiveCollider = LevelChild(outro, "Collider_ObjectivesOutro");
			display.objectiveCollider.AddComponent<BoxCollider>();
			display.objectiveCollider.AddComponent<HUDSkipObjectiveDisplay>().parentDisplay = outro;

			GameObject title = LevelChild(panel, "Title");
			display.titleEffects = new ParticleSystem[] { LevelChild(title, "FX_Title").AddComponent<ParticleSystem>() };
			HUDTriggerTween titleTween = ObjectivesTween(title);
			display.NumSubobjectives = ObjectiveRows;
			display.SubObjectiveNameLabel = new UILabel[ObjectiveRows];
			display.SubObjectiveCompletedLabel = new UILabel[ObjectiveRows];
			display.SubObjectiveTicks = new UISprite[ObjectiveRows];
			for (int i = 0; i < ObjectiveRows; i++)
			{
				GameObject row = LevelChild(panel, "Objective_" + (i + 1));
				display.SubObjectiveNameLabel[i] = MetaLabel(row, "Label_Name");
				display.SubObjectiveCompletedLabel[i] = MetaLabel(row, "Label_Completed");
				display.SubObjectiveTicks[i] = ObjectivesSprite(row, "Sprite_Tick");
			}

			GameObject stars = LevelChild(panel, "Stars");
			HUDTriggerTween starsTween = ObjectivesTween(stars);
			display.pointStars = new HUDObjectiveStar[3];
			for (int i = 0; i < display.pointStars.Length; i++)
			{
				GameObject star = LevelChild(stars, "Star_" + (i + 1));
				HUDObjectiveStar point = star.AddComponent<HUDObjectiveStar>();
				point.starOrder = i + 1;
				point.effectsOnStart = new ParticleSystem[0];
				ObjectivesSprite(star, "Sprite_Fill");
				star.AddComponent<TweenAlpha>().enabled = false;
				display.pointStars[i] = point;
			}
			display.InitialScoreObject = LevelChild(panel, "Score_Initial");
			MetaLabel(display.InitialScoreObject, "Label_SCORE");
			display.FinalScoreObject = LevelChild(panel, "Score_Final");
			MetaLabel(display.FinalScoreObject, "Label_SCORE");

			GameObject record = LevelChild(panel, "Record");
			HUDTriggerTween recordTween = ObjectivesTween(record);
			TweenAlpha newRecord = MetaLabel(record, "Label_NewRecord").gameObject.AddComponent<TweenAlpha>();
			newRecord.enabled = false;
			display.recordTween = newRecord;

			titleTween.nextTween = starsTween;
			starsTween.nextTween = recordTween;
			display.firstTween = titleTween;
			display.starParentTween = starsTween;
			display.recordParentTween = recordTween;
			LevelChild(panel, "Button_ObjectivesContinue").AddComponent<HUDCancelObjectiveDisplay>().parentDisplay = outro;
			panel.SetActive(false);
			display.objectiveCollider.SetActive(false);
		}

		// A tween of the chain, still until the one before it finishes.
		static HUDTriggerTween ObjectivesTween(GameObject target)
		{
			TweenAlpha tween = target.AddComponent<TweenAlpha>();
			tween.from = 0f;
			tween.duration = 0.5f;
			tween.enabled = false;
			return target.AddComponent<HUDTriggerTween>();
		}

		static UILabel ObjectivesShownLabel(GameObject parent, string name)
		{
			UILabel label = MetaLabel(parent, name);
			label.gameObject.AddComponent<LevelShownOnScreen>();
			return label;
		}

		static UISprite ObjectivesSprite(GameObject parent, string name)
		{
			return LevelChild(parent, name).AddComponent<UISprite>();
		}
	}

	// How full a star is, written to the log each time it changes, as a player sees it.
	public sealed class ObjectivesStarShownOnScreen : MonoBehaviour
	{
		int logged = -1;

		void LateUpdate()
		{
			int percent = Mathf.RoundToInt(GetComponent<UISprite>().fillAmount * 100f);
			if (percent != logged)
			{
				logged = percent;
				Debug.Log("[screen] " + transform.parent.name + ": " + percent + "%");
			}
		}
	}

	// The HUD's copy of the front end's menu bar, which the HUD spawns as it wakes
	// (HUDPrefabSpawner): in a floor its pause button hides itself, its in-game purchase button and
	// the purchase panel's close button track the purchase, its not-enough-gold popup answers a
	// refused paid revive, its stamina fail panel closes, and the back key reaches every graph.
	public sealed class ObjectivesMenuBar : MonoBehaviour
	{
		HUDRevivePanel revive;

		void Start()
		{
			GameObject bar = GetComponent<HUDPrefabSpawner>().menuBar;
			bar.AddComponent<PlayMakerFSM>();
			bar.AddComponent<SmartBackKeycodeDetector>();
			bar.transform.Find("Button_IGP").gameObject.AddComponent<HUDIGPTracker>();
			GameObject close = new GameObject("Button_ClosePurchase");
			close.transform.parent = bar.transform.Find("Panel_Purchase");
			close.AddComponent<HUDIGPCancel>().delay = new FrontendDelayTriggerIgnoreTimescale();
			GameObject pause = new GameObject("Button_BarPause");
			pause.transform.parent = bar.transform;
			pause.AddComponent<HUDHidePauseButton>();

			// The not-enough-gold popup, shown on its graph's event as the menu's is: its buy button
			// opens the purchase panel, and closing the popup or the purchase panel brings back the
			// revive offer that a refused paid revive put aside.
			revive = transform.Find("Panel_Revive").GetComponent<HUDRevivePanel>();
			Transform goldFailure = bar.transform.Find("Panel_GoldFailure");
			GameObject popup = goldFailure.Find("Popup").gameObject;
			popup.AddComponent<Scenes.MenuShownOnScreen>().shownAs = "Panel_NotEnoughGold";
			goldFailure.GetComponent<PlayMakerFSM>().On("TriggerGoldFailurePanel", () => goldFailure.SendMessage("Trigger"));
			GameObject purchase = close.transform.parent.gameObject;
			purchase.AddComponent<LevelShownOnScreen>();
			// The purchase panel sells gold, and shows how a purchase went as the menu does.
			foreach (UILabel label in purchase.GetComponentsInChildren<UILabel>(true))
			{
				label.gameObject.AddComponent<Scenes.MenuShownOnScreen>().shownAs = label.transform.parent.name + "/" + label.name;
			}
			Scenes.OnlinePopupOn(purchase, "Panel_IAPPurchaseSuccess", "TriggerIAPPurchaseSuccessPanel");
			Scenes.OnlinePopupOn(purchase, "Panel_IAPPurchaseFailure", "TriggerIAPPurchaseFailurePanel");
			Scenes.OnlinePopupOn(purchase, "Panel_IAPNetworkAuthorisationFailure", "TriggerIAPNetworkAuthorisationFailurePanel_Android");
			ClosingButton(close, purchase, null);
			ClosingButton(new GameObject("Button_CloseGoldFailure"), popup, null);
			ClosingButton(new GameObject("Button_BuyGold"), popup, purchase);
			GameObject staminaFail = bar.transform.Find("Panel_StaminaFail").gameObject;
			staminaFail.AddComponent<Scenes.MenuShownOnScreen>().shownAs = staminaFail.name;
			ClosingButton(new GameObject("Button_CloseStaminaFail"), staminaFail, null);
		}

		// A button on a panel that a click closes, opening the next panel; with none, a revive
		// offer put aside (its countdown paused) comes back with its countdown running.
		void ClosingButton(GameObject button, GameObject panel, GameObject next)
		{
			button.transform.parent = panel.transform;
			PlayMakerFSM graph = button.AddComponent<PlayMakerFSM>();
			button.AddComponent<Scenes.MenuNguiEvents>().fsm = graph;
			graph.On(Scenes.MenuNguiEvents.ClickEvent, () =>
			{
				NGUITools.SetActive(panel, false);
				if (next != null)
				{
					NGUITools.SetActive(next, true);
				}
				else if (revive.PauseCountdown)
				{
					NGUITools.SetActive(revive.gameObject, true);
					revive.YesButton.SendMessage("UnpauseCountdown");
				}
			});
		}
	}
}
