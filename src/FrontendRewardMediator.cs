/*
 * Runs the reward screen shown after a floor ends, as a state machine that Update polls each
 * frame. OnLevelComplete stores the report card. UI widgets hand themselves in through the
 * Register methods. Counting-up and panel-done callbacks then set a finalise state, and Update
 * acts on it once myDelay has run out or the player skips. Shared fields (lastReport, myState,
 * myDelay, the multipliers and the gold values) carry the money, XP and gold results from step to
 * step. Start must have run before any step touches playerInstance or customisationMgr.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FrontendRewardMediator : MonoBehaviour 
{
	/// <summary>
	/// The current step. Update acts on it only when myDelay is below zero or skipping is on. Most
	/// steps end by setting Idle, which waits for an outside callback to choose the next step.
	/// </summary>
	private MyState myState;
	/// <summary>
	/// Most steps come in Start/Finalise pairs. A Start step is reached from Update. Its Finalise
	/// is set by a panel-done or counting-up callback.
	/// </summary>
	private enum MyState
	{
		Idle,
		FloorFinalise,
		BragStart,
		BragFinalise,
		TowerStart,
		TowerFinalise,
		BossStart,
		BossFinalise,
		DistrictStart,
		DistrictFinalise,
		FailureFinalise,
		FloorCompleteDone,
		RankingFinalise,
		MoneyFinalise,
		XPFinalise,
		UnlockStart,
		UnlockFinalise,
		RateMyApp,
	};
	
	/// <summary>
	/// One entry for TriggerTweenerSet. Every UITweener on the referenced tweener's GameObject
	/// whose tweenGroup matches is played in the given direction.
	/// </summary>
	[Serializable] public class TweenerTigger
	{
		public UITweener 	tweener     = null;
		public int 			tweenGroup 	= 0;
		public TweenDirection direction	= TweenDirection.Toggle;
	}
	
	/// <summary>
	/// Toggle calls UITweener.Toggle. Forward and Reverse call Play with the matching flag and then
	/// Reset.
	/// </summary>
	public enum TweenDirection
	{
		Forward,
		Reverse,
		Toggle,
	}
	
	/// <summary>
	/// Passed to OnMoneyCountingUpFinished to pick a finalise state. NotApplicable leaves the state
	/// unchanged.
	/// </summary>
	public enum WhatFinished
	{
		FloorCount,
		FloorFailureCount,
		TowerCount,
		BossCount,
		DistrictCount,
		NotApplicable,		
	}
	
	/// <summary>
	/// Selects what GetWorkingValues returns. TimeMoney and ChallengesMoney have no branch there
	/// and yield all zeros with no action.
	/// </summary>
	public enum SubtotalType
	{
		TotalScore,
		TotalTime,
		ScoreMoney,
		TimeMoney,
		AccessoriesMoney,
		TattoosMoney,	//tattoo co-ordination bonus.
		FloorMoney,
		FloorFailureMoney,
		ChallengesMoney,
	};
	
	public UILabel floorFinalScoreLabel;
	/// <summary>
	/// Seconds loaded into myDelay before most steps. Update subtracts Time.deltaTime until the
	/// value drops below zero.
	/// </summary>
	public float floorDisplayTime;
	public float bragDisplayTime;

	public UILabel failureFinalScoreLabel;
	
	public float towerDisplayTime;
	public TweenerTigger[] bossCompleteTweens;
	public float bossDisplayTime;	
	public TweenerTigger[] rewardsCompleteTweens;

	public TweenerTigger[] failureCompleteTweens;
	
	
	//Cached stuff.
	CustomisationPlayer        playerInstance;
	CustomisationMgr           customisationMgr;
	FrontendRewardNoisyIcon    timeRecordIcon;
	FrontendRewardNoisyIcon    scoreRecordIcon;

	FrontendRewardNoisyIcon    tattooCashBonusIcon;
	FrontendRewardNoisyIcon    totalCashBonusIcon;
	/// <summary>
	/// The multiplied total worked out in FloorFinalise. OnSuccessScreenDone awards it and passes
	/// it to the money countdown, so it is only correct once FloorFinalise has run.
	/// </summary>
	int 					   totalMoneyForCollection;
	LevelManager			   myLevelMgr;
	/// <summary>
	/// Never cleared in this class. Once set, Update ignores myDelay, so each pending step runs on
	/// the next frame.
	/// </summary>
	bool					   isSkipping;
	FrontendMoneyValue		   moneyValue;
	FrontendCharacterProgressBar progressBar;
	FrontendRewardXP			xpReward;
	FrontendMoneyCountdown		moneyCountdown;
	public TweenerTigger[]		moneyCompleteTweens;
	
	/// <summary>
	/// Filled by AwardingFloorBonuses in FloorFinalise or FailureFinalise. RankingFinalise reads
	/// xpMultiplier, and if it ran first the field would still be the float default of zero, giving
	/// zero floor XP.
	/// </summary>
	float						xpMultiplier;
	float						cashMultiplier;

	/// <summary>
	/// Set in RankingFinalise. While true, OnXPFinished does not advance the chain, and
	/// OnLevelUpPanelDone resumes it through XPFinalise.
	/// </summary>
	bool						hasTriggeredLevelUp;
	
	public FriendBragPopulator bragPopulator;
	
	//Read-only public stuff.
	public int towerCompleteGold 
	{
		get;
		private set;
	}
	
	public int districtCompleteGold 
	{
		get;
		private set;
	}
	
	/// <summary>
	/// True only when the player's cash end modifier, truncated to an int, is positive. For
	/// example, 0.9 truncates to 0 and gives false.
	/// </summary>
	public bool HasTattooPerkBonus
	{
		get
		{
			return this.GetTattoosMoney() > 0;
		}
	}

	/// <summary>
	/// Replays never count as completing a tower. lastReport starts as a new report card, so the
	/// null branch only matters if OnLevelComplete was handed null.
	/// </summary>
	public bool HasCompletedTower
	{
		get
		{
			if(lastReport == null)
			{
				return false;
			}
			
			return lastReport.isTowerComplete && !lastReport.isReplayPlay;
		}
	}
	
	public bool IsNewTowerUnlocked
	{
		get
		{
			if(lastReport == null)
			{
				return false;
			}
			
			return lastReport.isNewTowerUnlocked && !lastReport.isReplayPlay;
		}
	}
	
	public bool HasCompletedDistrict
	{
		get
		{
			if(lastReport == null)
			{
				return false;
			}
			
			return lastReport.isDistrictComplete && !lastReport.isReplayPlay;
		}
	}
	
	public bool IsNewDistrictUnlocked
	{
		get
		{
			if(lastReport == null)
			{
				return false;
			}
			
			return lastReport.isNewDistrictUnlocked && !lastReport.isReplayPlay;
		}
	}
	
	public bool HasTriggeredLevelUp 
	{
		get{return this.hasTriggeredLevelUp;}
	}

	public bool ShouldShowBragPanel
	{
		get{return this.HasABrag();}
	}
	
	/// <summary>
	/// Starts below zero so the first Update acts on the state at once.
	/// </summary>
	float  myDelay    = -1.0f;
	FrontendReportCard lastReport = new FrontendReportCard();
	
	/// <summary>
	/// Looks up the GameObject by name with GameObject.Find. Returns null when either the object or
	/// the component is absent, so callers must check the result.
	/// </summary>
	public static FrontendRewardMediator GetFromCustomisationCentral()
	{
		string 		customisationCentral = "CustomisationCentral";
		GameObject 	myGameObject     	 = GameObject.Find(customisationCentral);
		
		if(myGameObject)
		{
			FrontendRewardMediator returnResult = myGameObject.GetComponent<FrontendRewardMediator>();
			if(returnResult == null)
			{
			}
			else
			{
				return returnResult;
			}
		}
		else
		{
		}
		return null;
	}
	
	/// <summary>
	/// Each condition has one slot, and a later registration replaces the earlier icon. Conditions
	/// other than these four are ignored.
	/// </summary>
	public void RegisterNoisyIcon(FrontendRewardNoisyIcon noisyIcon, FrontendRewardNoisyIcon.Condition condition)
	{
		if(condition == FrontendRewardNoisyIcon.Condition.ScoreRecord)
		{
			scoreRecordIcon = noisyIcon;
		}
		else if (condition == FrontendRewardNoisyIcon.Condition.TimeRecord)
		{
			timeRecordIcon = noisyIcon;
		}
		else if (condition == FrontendRewardNoisyIcon.Condition.TattooCashBonus)
		{
			tattooCashBonusIcon = noisyIcon;
		}
		else if (condition == FrontendRewardNoisyIcon.Condition.TotalCashBonus)
		{
			totalCashBonusIcon = noisyIcon;
		}
	}
	
	/// <summary>
	/// Widgets hand themselves in here. moneyValue, progressBar, xpReward and moneyCountdown are
	/// each null-checked before use, so a screen without one still runs.
	/// </summary>
	public void RegisterMoneyValue(FrontendMoneyValue newMoneyValue)
	{
		this.moneyValue = newMoneyValue;
	}

	public void RegisterCharacterProgressBar(FrontendCharacterProgressBar newProgressBar)
	{
		this.progressBar = newProgressBar;
	}
	
	public void RegisterXPReward(FrontendRewardXP newXPReward)
	{
		this.xpReward = newXPReward;
	}
	
	public void RegisterMoneyCountdown(FrontendMoneyCountdown newMoneyCountdown)
	{
		this.moneyCountdown = newMoneyCountdown;
	}
	
	/// <summary>
	/// Only records the next state. The real work happens in Update once myDelay has expired, so a
	/// money label finishing while a delay runs is handled later, not at once.
	/// </summary>
	public void OnMoneyCountingUpFinished(WhatFinished whatFinished)
	{
		if (whatFinished == WhatFinished.FloorCount)
		{
			this.myState = MyState.FloorFinalise;
		}
		else if (whatFinished == WhatFinished.TowerCount)
		{
			this.myState = MyState.TowerFinalise;
		}
		else if (whatFinished == WhatFinished.BossCount)
		{
			this.myState = MyState.BossFinalise;
		}
		else if (whatFinished == WhatFinished.DistrictCount)
		{
			this.myState = MyState.DistrictFinalise;
		}
		else if (whatFinished == WhatFinished.FloorFailureCount)
		{
			this.myState = MyState.FailureFinalise;
		}
		else if (whatFinished == WhatFinished.NotApplicable)
		{
			//We select this when we just don't care about the
			//money value.
		}
	}
	
	
	/// <summary>
	/// Must be called before the reward steps, since every step reads lastReport. A failure that is
	/// not a time-out locks level health through playerInstance, which needs Start to have run.
	/// </summary>
	public void OnLevelComplete(FrontendReportCard reportCard)
	{
		this.lastReport = reportCard;

		if (reportCard.result == FrontendReportCard.Result.Failure && !reportCard.isOutOfTime)
		{
			//Failing means it's time to restart.
			this.playerInstance.SetLevelHealthLock();
		}

		if (this.HasABrag())
		{
			// The report card holds 1-based district, tower and floor numbers, and the friend
			// tracker takes 0-based ones. Index 0 relies on the list being non-empty, as HasABrag
			// just checked with the same arguments.
			List<FriendProgressItem> friendList = SingletonBehaviour<FriendTrackerProxy>.Instance.FriendsInFloor((lastReport.district - 1), (lastReport.tower - 1), (lastReport.floor - 1));		
			this.SetupBragPanel(friendList[0]);
		}
	}
	
	/// <summary>
	/// Called by name through Invoke from FloorCompleteDone, so renaming it breaks that delayed
	/// call without a compile error.
	/// </summary>
	void OnNotificationsDone()
	{
		if (this.moneyCompleteTweens != null)
		{
			TriggerTweenerSet(this.moneyCompleteTweens);
		}
	}
	
	/// <summary>
	/// Feeds the subtotal displays: a primary number, an optional secondary number to count on to,
	/// and an action run part-way through. For TattoosMoney with a modifier of 10 and a tattoo
	/// multiplier of 1.5, the secondary value is ceil(15.0) = 15, which is above 10, so
	/// hasSecondary is true. With a multiplier of 1.0 it is 10, so hasSecondary is false.
	/// </summary>
	public void GetWorkingValues(SubtotalType subtotalType, 
								 out int primaryValue, 
								 out bool hasSecondary,
								 out int secondaryValue,
								 out Action midWayAction)
	{
		if (subtotalType == SubtotalType.TotalScore)
		{
			primaryValue = lastReport.score;
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = DoScoreRecord;
		}
		else if (subtotalType == SubtotalType.TotalTime)
		{
			// Milliseconds are rounded to the nearest int by Convert.ToInt32, which throws if the
			// time exceeds the int range.
			primaryValue = System.Convert.ToInt32(lastReport.levelTime.TotalMilliseconds);
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = DoTimeRecord;
		}
		else if (subtotalType == SubtotalType.FloorMoney)
		{
			primaryValue = this.GetFloorCompleteMoney(lastReport.district, lastReport.tower, lastReport.floor, true, lastReport.isReplayPlay);
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;	
		}
		else if (subtotalType == SubtotalType.FloorFailureMoney)
		{
			primaryValue = this.GetFloorCompleteMoney(lastReport.district, lastReport.tower, lastReport.floor, false, lastReport.isReplayPlay);
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;	
		}		
		else if (subtotalType == SubtotalType.ScoreMoney)
		{
			primaryValue = this.GetScoreMoney(lastReport.district, lastReport.tower, lastReport.floor, true, lastReport.isReplayPlay, lastReport.scoreStarCount);
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;
		}
		else if (subtotalType == SubtotalType.AccessoriesMoney)
		{
			primaryValue = this.GetAccessoriesMoney();
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;	
		}
		else if (subtotalType == SubtotalType.TattoosMoney)
		{
			primaryValue = this.GetTattoosMoney();
			//Handle the fact that this is a multiplier.
			secondaryValue = Mathf.CeilToInt(primaryValue * playerInstance.GetTattooCashMultiplier());
			hasSecondary = secondaryValue > primaryValue;
			midWayAction = DoTattooCashBonus;
		}
		else
		{
			primaryValue = 0;
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;
		}
	}

	public FrontendReportCard GetReportCard()
	{
		return lastReport;
	}
	
	/// <summary>
	/// Set by OnStartRewardScreen. If that was never called it stays 0, and the analytics time
	/// viewed becomes the time since startup.
	/// </summary>
	float RewardDisplayStartedTime;

	public void OnStartRewardScreen()
	{
		RewardDisplayStartedTime = Time.realtimeSinceStartup;  
	}
	
	/// <summary>
	/// Awards the success money, starts the countdown, marks the floor bonus claimed in save slot 0
	/// and saves. It then updates friend progress, posts the Open Graph action when logged in, and
	/// sends tutorial analytics.
	/// </summary>
	public void OnSuccessScreenDone()
	{
		this.myState = MyState.Idle;
		this.playerInstance.AddCoinEarned(this.totalMoneyForCollection);		
		this.DoMoneyCountdown();
		// The completion data is read, changed and written back with the same 0-based indices,
		// then persisted by SaveLevelProgression.
		LevelProgressionData.FloorCompletionData broop = SingletonBehaviour<LevelProgressionData>.Instance.GetFloorCompletionData(0, lastReport.district - 1, lastReport.tower - 1, lastReport.floor - 1);
		broop.BonusClaimed = true;
		SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, lastReport.district - 1, lastReport.tower - 1, lastReport.floor - 1, broop);
		SingletonBehaviour<SaveData>.Instance.SaveLevelProgression();
		
		if(FriendTrackerProxy.UseFriendProgressList())
		{
			// The last argument passes false on a replay.
			SingletonBehaviour<FriendTrackerProxy>.Instance.SaveProgress(0, (lastReport.district - 1), (lastReport.tower - 1), (lastReport.floor - 1),!lastReport.isReplayPlay );
		}
			

		
		if (FacebookProxy.Instance.IsLoggedIn) 
		{
			OpenGraphFloor broopConnects = new OpenGraphFloor(lastReport.district, lastReport.tower, lastReport.floor);
			broopConnects.Complete();
		}

		if (AnalyticsSubmitter.StartTutorialActive)
		{
			float secondsElapsed = Time.realtimeSinceStartup - RewardDisplayStartedTime;
			
			AnalyticsSubmitter.Instance.Submit(
				new SkipScreenAnalyticsEvent("Reward_Screen",
					new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
					new AnalyticsAttributes.WasSkipped(this.isSkipping),
					new AnalyticsAttributes.TimeViewed(TimeSpan.FromSeconds(secondsElapsed)))
				);

			AnalyticsSubmitter.Instance.CheckTutorialComplete(); 
		}
	}

	/// <summary>
	/// Unsubscribes itself so later money changes do not fire it again. FailureFinalise is the step
	/// that subscribes it. MoneyFinalise then leads to RankingFinalise after floorDisplayTime.
	/// </summary>
	public void OnTotalMoneyFinished()
	{
		//split out as separate function because NGUI tweener can't handle 
		//multiple functions being called in one event.
		this.myState = MyState.MoneyFinalise;
		
		if (this.moneyValue != null)
		{
			this.moneyValue.OnMoneyChangeFinished -= this.OnTotalMoneyFinished ;
		}
	}
	
	
	/// <summary>
	/// Subscribed in RankingFinalise and removed here so it fires once per award. Without a
	/// level-up, it picks the next panel in priority order: brag, tower, boss, district, then tower
	/// unlock, else it finishes.
	/// </summary>
	public void OnXPFinished()
	{
		if (this.progressBar != null)
		{
			this.progressBar.OnFillFinish -= this.OnXPFinished ;
		}
		
		if (this.xpReward != null)
		{
			//Fire the finish off function.
			this.xpReward.AwardXPComplete();
		}

		if (!this.hasTriggeredLevelUp)
		{
			// This chain matches the XPFinalise case in Update. A change to one should be made to
			// the other.
			if (!lastReport.isReplayPlay && this.HasABrag())
			{
				this.myDelay = bragDisplayTime;
				this.myState = MyState.BragStart;
			}
			else if (lastReport.isTowerComplete && !lastReport.isReplayPlay)
			{
				this.myDelay = floorDisplayTime;
				this.myState = MyState.TowerStart;
			}
			else if (lastReport.isBossComplete && !lastReport.isReplayPlay)
			{
				this.myDelay = floorDisplayTime;
				this.myState = MyState.BossStart;
			}
			else if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
			{
				this.myDelay = floorDisplayTime;
				this.myState = MyState.DistrictStart;
			}
			else if (lastReport.isNewTowerUnlocked)
			{
				this.myDelay = floorDisplayTime;
				this.myState = MyState.UnlockStart;
			}
			else
			{
				//Finish stat box.
				this.myState = MyState.FloorCompleteDone;
			}
		}
	}
	
	//Functions that are publicly callable.
	public void OnClickSkip()
	{
		this.isSkipping = true; 
	}
	
	public bool IsSkipping()
	{
		return this.isSkipping;
	}

	/// <summary>
	/// Caches the singletons used by the money, XP and gold steps.
	/// </summary>
	void Start () 
	{
		playerInstance     = CustomisationPlayer.GetPersistentInstance();
		customisationMgr   = CustomisationMgr.GetFromCustomisationCentral();
		myLevelMgr 		   = LevelManager.Instance;
	}
	
	/// <summary>
	/// Called after the level-up panel. It resumes the chain that OnXPFinished held back because
	/// hasTriggeredLevelUp was set.
	/// </summary>
	public void OnLevelUpPanelDone()
	{
		if (this.myState != MyState.Idle)
		{
		}
		this.myState = MyState.XPFinalise;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While a delay is running and the player is not skipping, only the countdown runs, so
		// each state waits at least the delay set with it.
		if (this.myDelay < 0.0f || this.IsSkipping())
		{
			switch(this.myState)
			{
			case MyState.Idle:
				//Do nothing.
				break;
			case MyState.FloorFinalise:
			{
				float replayModifier  = lastReport.isReplayPlay 
										? GetReplayModifier(lastReport.district, lastReport.tower, lastReport.floor)
										: 1.0f;
				
				int   floorCompleteMoney  = this.GetFloorCompleteMoney(lastReport.district, lastReport.tower, lastReport.floor, true, lastReport.isReplayPlay);
				int   floorScoreMoney     = this.GetScoreMoney(lastReport.district, lastReport.tower, lastReport.floor, true, lastReport.isReplayPlay, lastReport.scoreStarCount);
				int   accesoriesMoney     = this.GetAccessoriesMoney(); 
				// The tattoo modifier is scaled and rounded up. For example, 7 × 1.2 = 8.4 becomes
				// 9.
				int   tattoosMoney        = Mathf.CeilToInt(this.GetTattoosMoney() * playerInstance.GetTattooCashMultiplier());
				int   totalMoney          = floorCompleteMoney + floorScoreMoney + accesoriesMoney + tattoosMoney;
				
				// Money pickups from the level are added and then purged so they are not counted
				// again.
				totalMoney += SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusType( PickupBonus.BonusType.Money);
				SingletonBehaviour<ScoreManager>.Instance.PurgeBonuses( PickupBonus.BonusType.Money);
				this.DoTotalCashBonus();
				// Also fills xpMultiplier for the later RankingFinalise step.
				playerInstance.AwardingFloorBonuses(out this.xpMultiplier, out this.cashMultiplier);
				towerCompleteGold    = GetTowerCompleteGold(lastReport.district, lastReport.tower);
				districtCompleteGold = GetDistrictCompleteGold(lastReport.district);				
				// The float product is rounded to the nearest int, with halves going to even. For
				// example, 250 × 1.25 = 312.5 becomes 312.
				totalMoneyForCollection = Convert.ToInt32(totalMoney * cashMultiplier);
				// NGUI colour markup shows the brace in white before the amount. The n0 format
				// adds group separators, so 12345 becomes 12,345 under an English culture.
				this.floorFinalScoreLabel.text = "[FFFFFF]{[-]" + String.Format("{0:n0}", totalMoneyForCollection);
				this.floorFinalScoreLabel.MarkAsChanged();
				NGUITools.SetActive(this.floorFinalScoreLabel.gameObject, true);
				this.NotifyEventDistributor();
				// Idles until a widget reports the next counting or panel step.
				this.myState = MyState.Idle;
				break;
			}
			case MyState.MoneyFinalise:
				this.myDelay = floorDisplayTime;
				this.myState = MyState.RankingFinalise;
				break;
			// Reached from OnLevelUpPanelDone after a level-up. It picks the next panel with the
			// same priority as OnXPFinished.
			case MyState.XPFinalise:
				if (!lastReport.isReplayPlay && this.HasABrag())
				{
					this.myDelay = bragDisplayTime;
					this.myState = MyState.BragStart;
				}
				else if (lastReport.isTowerComplete && !lastReport.isReplayPlay)
				{
					this.myDelay = floorDisplayTime;
					this.myState = MyState.TowerStart;
				}
				else if (lastReport.isBossComplete && !lastReport.isReplayPlay)
				{
					this.myDelay = floorDisplayTime;
					this.myState = MyState.BossStart;
				}
				else if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
				{
					this.myDelay = floorDisplayTime;
					this.myState = MyState.DistrictStart;
				}
				else if (lastReport.isNewTowerUnlocked)
				{
					this.myDelay = floorDisplayTime;
					this.myState = MyState.UnlockStart;
				}
				else
				{
					//Finish stat box.
					this.myState = MyState.FloorCompleteDone;
				}
				break;
			// Failure money uses the floor's failure modifier and the cash multiplier. Unlike
			// success money, it is added to the player at once, not in OnSuccessScreenDone.
			case MyState.FailureFinalise:
			{
			   int floorFailedMoney  = this.GetFloorCompleteMoney(lastReport.district, lastReport.tower, lastReport.floor, false, lastReport.isReplayPlay);
			   playerInstance.AwardingFloorBonuses(out this.xpMultiplier, out this.cashMultiplier);
			   floorFailedMoney = Convert.ToInt32(floorFailedMoney * cashMultiplier);
				
			   if (this.moneyValue != null)
			   {
					this.moneyValue.OnMoneyChangeFinished += this.OnTotalMoneyFinished ;
			   }
			   playerInstance.AddCoinEarned(floorFailedMoney);
				
		
			   this.failureFinalScoreLabel.text = "[FFFFFF]{[-]" + String.Format("{0:n0}", floorFailedMoney);
			   this.failureFinalScoreLabel.MarkAsChanged();
			   NGUITools.SetActive(this.failureFinalScoreLabel.gameObject, true);
			   TriggerTweenerSet(this.failureCompleteTweens);
			   myState = MyState.Idle;
			  
				break;
			}
			// The brag panel was filled in OnLevelComplete. This step only waits for
			// OnBragPanelDone to set BragFinalise.
			case MyState.BragStart:
				myState = MyState.Idle;
				break;
				
			// Unlike the other chains, a new tower unlock leads here to the rating prompt instead
			// of UnlockStart.
			case MyState.BragFinalise:
				if (lastReport.isTowerComplete && !lastReport.isReplayPlay)
				{
					this.myDelay = floorDisplayTime;
					this.myState = MyState.TowerStart;
				}
				else if (lastReport.isBossComplete && !lastReport.isReplayPlay)
				{
					this.myDelay = towerDisplayTime;
					this.myState = MyState.BossStart;
				}
				else if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
				{
					this.myDelay = towerDisplayTime;
					this.myState = MyState.DistrictStart;
				}
				else if (lastReport.isNewTowerUnlocked)
				{
					this.myDelay = floorDisplayTime;
					this.myState = MyState.RateMyApp;
				}
				else
				{
					//Finish stat box.
					this.myState = MyState.FloorCompleteDone;
				}
				break;
				
			// Recomputes the tower gold for display, then waits for OnTowerCompletePanelDone.
			case MyState.TowerStart:
				towerCompleteGold = GetTowerCompleteGold(lastReport.district, lastReport.tower);
				myState = MyState.Idle;
				break;
			case MyState.TowerFinalise:
				// Pays the gold worked out earlier. This is the only step that credits tower gold.
				playerInstance.AddGoldEarned( this.towerCompleteGold );
		
				int firstDistricNumber = 1;
				if (lastReport.isBossComplete && !lastReport.isReplayPlay)
				{
					this.myDelay = towerDisplayTime; 
					this.myState = MyState.BossStart;
				}
				else if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
				{
					this.myDelay = towerDisplayTime; 
					this.myState = MyState.DistrictStart;
				}
				else if (lastReport.isNewTowerUnlocked && lastReport.district == 1 && lastReport.whichTowerUnlocked >= firstDistricNumber)
				{
					// Quality level 0 is the lowest entry in Unity's quality list. At that level
					// the rating prompt is skipped.
					if(QualitySettings.GetQualityLevel() == 0)
					{
						myState = MyState.FloorCompleteDone;
					}
					else
					{
						this.myDelay = floorDisplayTime;
						this.myState = MyState.RateMyApp;
					}
				}
				else
				{
					//Finish stat box.
					this.myState = MyState.FloorCompleteDone;
				}
				break;
			// Asks for a store review with localized texts, then finishes the chain.
			case MyState.RateMyApp:
				AppRatingProxy.Instance.AskForReview(Localization.instance.Get("RateMyAppTitle"), Localization.instance.Get("RateMyAppMessage"));
				//Finish stat box.
				this.myState = MyState.FloorCompleteDone;			
				break;
			// Plays the boss tweens. BossFinalise comes later through OnMoneyCountingUpFinished
			// with BossCount.
			case MyState.BossStart:
				TriggerTweenerSet(bossCompleteTweens);
				myState = MyState.Idle;
				break;
			case MyState.BossFinalise:
				if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
				{
					this.myDelay = bossDisplayTime; 
					this.myState = MyState.DistrictStart;
				}
				else if (lastReport.isNewTowerUnlocked)
				{
					this.myDelay = floorDisplayTime;
					this.myState = MyState.UnlockStart;
				}
				else
				{
					//Finish stat box.
					this.myState = MyState.FloorCompleteDone;
				}
				break;
			// Works out district gold for display, then waits for OnDistrictCompletePanelDone.
			case MyState.DistrictStart:
				districtCompleteGold = GetDistrictCompleteGold(lastReport.district);
				this.myState = MyState.Idle;
				break;
			case MyState.DistrictFinalise:
				playerInstance.AddGoldEarned( this.districtCompleteGold );
				
				if (lastReport.isNewTowerUnlocked)
				{
					this.myDelay = floorDisplayTime;
					this.myState = MyState.UnlockStart;
				}
				else
				{
					//Finish stat box.
					this.myState = MyState.FloorCompleteDone;
				}
				break;
			// Waits for OnTowerUnlockPanelDone.
			case MyState.UnlockStart:
				myState = MyState.Idle;
				break;
				
			case MyState.UnlockFinalise:
				this.myState = MyState.FloorCompleteDone;
				break;
			// Plays the closing tweens. When a level-up or a non-replay tower, district or boss
			// completion was shown, the money tweens start 1.8 seconds later. Otherwise they start
			// at once.
			case MyState.FloorCompleteDone:
				TriggerTweenerSet(this.rewardsCompleteTweens);	

				if(this.hasTriggeredLevelUp || (!lastReport.isReplayPlay
											&& (	lastReport.isTowerComplete
												|| lastReport.isDistrictComplete
												|| lastReport.isBossComplete)))
				{
		            // give some extra time to show comlete reward box
					this.Invoke("OnNotificationsDone",1.8f);
				}
				else
				{
					this.OnNotificationsDone();
				}
			
				myState = MyState.Idle;
				break;
			// Subscribes OnXPFinished before adding XP so the progress bar's fill-finished event
			// reaches it. Failed floors give no floor XP. Pickup XP is added after the multiplier,
			// so it is not scaled. For example, 200 × 1.5 = 300, plus 20 from pickups, gives 320.
			case MyState.RankingFinalise:
				if (this.progressBar != null)
				{
					this.progressBar.OnFillFinish += this.OnXPFinished ;
				}
			
				int floorXP = (lastReport.result == FrontendReportCard.Result.Success)
							  ? customisationMgr.GetFloorCompleteXP(lastReport.district, lastReport.tower, lastReport.floor)
							  : 0;
				
				//Apply the bonus multiplier here
				floorXP = System.Convert.ToInt32(floorXP * xpMultiplier);
				
				floorXP += SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusType( PickupBonus.BonusType.XP);
				SingletonBehaviour<ScoreManager>.Instance.PurgeBonuses( PickupBonus.BonusType.XP);
				
				// The level before and after AddXP is compared to detect a level-up.
				int tmpLevelXP = playerInstance.GetCurrentLevel();
				playerInstance.AddXP( floorXP );
				
				if(tmpLevelXP < playerInstance.GetCurrentLevel())
				{
					this.hasTriggeredLevelUp = true;
				}
				else
				{
					this.hasTriggeredLevelUp = false;
				}
				myState  = MyState.Idle;
				break;
			default:
				break;			
			}
		}
		else
		{
			this.myDelay -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Callers must pass a non-null array. Null entries and entries without a tweener are skipped.
	/// </summary>
	static void TriggerTweenerSet(TweenerTigger[] tweenerSet)
	{
		foreach (TweenerTigger tweenerTrigger in tweenerSet)
		{
			if (tweenerTrigger == null){continue;}
			if (tweenerTrigger.tweener != null)
			{
				// Searches the whole GameObject, so one reference reaches every tweener on it, and
				// the group number selects which ones play.
				UITweener[] tweeners = tweenerTrigger.tweener.GetComponents<UITweener>() ;
				
				foreach (UITweener tweener in tweeners)
				{
					if (tweener.tweenGroup == tweenerTrigger.tweenGroup)
					{
						if (tweenerTrigger.direction == TweenDirection.Toggle) 
						{
							tweener.Toggle();
						} 
						else 
						{
							// Reset runs right after Play in the chosen direction.
							tweener.Play(tweenerTrigger.direction == TweenDirection.Forward);
							tweener.Reset();                        
						}		
					}
				}
				
			}
		}
		
	}
	
	//HELPER FUNCTIONS

	int GetFloorCompleteMoney(int districtNumber, int towerNumber, int floorNumber, bool success, bool isRepeatPlay)
	{
        // Uses map data when the floor has any, else asks customisationMgr. For example, a bounty
        // of 101 with a failure modifier of 0.5 gives 50.5, which floors to 50. A replay
        // multiplies by the floor's replay modifier as well.
        CustomisationMapData reso = CustomisationMapData.GetPersistentInstance();
        CustomisationMapData.MapFloor myFloor = reso.GetFloorData(districtNumber, towerNumber, floorNumber);
        
        if (myFloor != null)
        {
            float replayModifier = isRepeatPlay ? myFloor.replayModifier : 1.0f;
            float failModifier = success ? 1.0f : myFloor.failureModifier;
            
            return Mathf.FloorToInt(myFloor.floorBounty * failModifier * replayModifier);
        }
        
		return customisationMgr.GetFloorBounty(districtNumber, towerNumber, floorNumber, success, isRepeatPlay);
	}
	
	/// <summary>
	/// Outer entries are matched by district and inner entries by tower. The first match wins, and
	/// 0 is returned when none is found.
	/// </summary>
	int GetTowerCompleteGold(int districtNumber, int towerNumber)
	{
		foreach (FloorRewards.TowerLookupData towerLookupData in customisationMgr.FloorRewardsData.AllFloorRewardDatas)
		{
			if (towerLookupData.DistrictNumber == districtNumber)
			{
				foreach (FloorRewards.FloorLookupData floorLookupData in towerLookupData.TowerData)
				{
					if (floorLookupData.TowerNumber == towerNumber)
					{
						return floorLookupData.CompleteGold;
					}
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the CompleteGold of the first entry for the district, or 0.
	/// </summary>
	int GetDistrictCompleteGold(int districtNumber)
	{
		foreach (FloorRewards.TowerLookupData towerLookupData in customisationMgr.FloorRewardsData.AllFloorRewardDatas)
		{
			if (towerLookupData.DistrictNumber == districtNumber)
			{
				return towerLookupData.CompleteGold;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// starCount indexes the bounty array directly, so it must be a valid index for that floor.
	/// Failure scales by the floor's failure modifier.
	/// </summary>
	int GetScoreMoney(int districtNumber, int towerNumber, int floorNumber, bool success, bool isRepeatPlay, int starCount)
	{
        CustomisationMapData reso = CustomisationMapData.GetPersistentInstance();
        CustomisationMapData.MapFloor myFloor = reso.GetFloorData(districtNumber, towerNumber, floorNumber);
        
        if (myFloor != null)
        {
            float failModifier = success ? 1.0f : myFloor.failureModifier;
            
            return Mathf.FloorToInt(myFloor.starBounty[starCount] * failModifier);
        }
        
		return customisationMgr.GetStarBounty(districtNumber, towerNumber, floorNumber)[starCount];
	}
	
	/// <summary>
	/// Adds nothing to the floor total.
	/// </summary>
	int GetAccessoriesMoney()
	{
		return 0;
	}
	
	/// <summary>
	/// The cast truncates toward zero, so a modifier of 2.7 counts as 2.
	/// </summary>
	int GetTattoosMoney()
	{
		int retInt = 0;
		CustomisationPlayer zerosum = CustomisationPlayer.GetPersistentInstance(); 
		retInt += (int) zerosum.GetCashEndModifier();
		return retInt;
	}

	/// <summary>
	/// Delegates to customisationMgr with the same 1-based numbers.
	/// </summary>
	float GetReplayModifier(int districtNumber, int towerNumber, int floorNumber)
	{
        return customisationMgr.GetReplayModifier(districtNumber, towerNumber, floorNumber);
    }
	
	/// <summary>
	/// Handed out by GetWorkingValues as the mid-way action for the score subtotal. Fires only for
	/// a new high score with a registered icon.
	/// </summary>
	void DoScoreRecord()
	{
		//We need to define what it means for us to submit a score. The highest figure
		//from the leaderboard would make sense.
		if(lastReport.isNewHighScore && scoreRecordIcon != null)
		{
			scoreRecordIcon.Fire();
		}
	}
	
	void DoTimeRecord()
	{
		if(lastReport.isNewFastestTime && timeRecordIcon != null)
		{
			timeRecordIcon.Fire();

		}
	}
	
	/// <summary>
	/// Fires the tattoo icon with the cause text from the player's buff check.
	/// </summary>
	void DoTattooCashBonus()
	{
		if (tattooCashBonusIcon != null)
		{
			string bonusCause;
			if (playerInstance.HasTattooBuff(out bonusCause))
			{
				tattooCashBonusIcon.Fire(true, bonusCause);
			}
		}
	}
	
	/// <summary>
	/// Called from FloorFinalise when the total is worked out.
	/// </summary>
	void DoTotalCashBonus()
	{
		if (totalCashBonusIcon != null)
		{
			string bonusCause;
			if (playerInstance.HasTotalCashBuff(out bonusCause))
			{
				totalCashBonusIcon.Fire(true, bonusCause);
			}
		}
	}
	
	/// <summary>
	/// Seeds the countdown with the success total, so FloorFinalise must have run first.
	/// </summary>
	void DoMoneyCountdown()
	{
		if (this.moneyCountdown != null)
		{
			this.moneyCountdown.SetInitialMoney(this.totalMoneyForCollection);
		}
	}

	/// <summary>
	/// Converts the report's 1-based numbers to 0-based ones and reports whether any friend is on
	/// this floor.
	/// </summary>
	bool HasABrag()
	{
		List<FriendProgressItem> friendList = SingletonBehaviour<FriendTrackerProxy>.Instance.FriendsInFloor((lastReport.district - 1), (lastReport.tower - 1), (lastReport.floor - 1));		
		
		if (friendList.Count > 0)
		{
			return true;
		}			

		return false;
	}

	//BE VERY CAREFUL which of these functions you use!!
	void SetupBragPanel(FriendProgressItem friend)
	{
		// Shows the given friend in the brag panel when a populator is assigned.
		if (this.bragPopulator != null)
		{
			this.bragPopulator.DisplayBragFriend(friend);
		}
	}
	
	/// <summary>
	/// The panel-done callbacks overwrite the state whatever it was. Update then continues the
	/// chain after any delay.
	/// </summary>
	public void OnBragPanelDone()
	{
		if (this.myState != MyState.Idle)
		{
		}
		this.myState = MyState.BragFinalise;
	}
	
	public void OnTowerCompletePanelDone()
	{
		if (this.myState != MyState.Idle)
		{
		}
		this.myState = MyState.TowerFinalise;
	}
	
	public void OnDistrictCompletePanelDone()
	{
		if (this.myState != MyState.Idle)
		{
		}
		this.myState = MyState.DistrictFinalise;
	}
	
	public void OnTowerUnlockPanelDone()
	{
		if (this.myState != MyState.Idle)
		{
		}
		this.myState = MyState.UnlockFinalise;
	}
	
	/// <summary>
	/// Jumps straight to RankingFinalise, skipping the MoneyFinalise delay.
	/// </summary>
	public void OnRankingComplete()
	{
		if (this.myState != MyState.Idle)
		{
		}
		this.myState = MyState.RankingFinalise;
	}
	
	/// <summary>
	/// Values are those last set by FloorFinalise or the Start steps.
	/// </summary>
	public int GetDisplayMoneyValue(FrontendRewardMoneyValue.RewardValue whichMoney)
	{
		switch(whichMoney)
		{
		case FrontendRewardMoneyValue.RewardValue.TowerCompleteGold:
			return this.towerCompleteGold;
		case FrontendRewardMoneyValue.RewardValue.DistrictCompleteGold:
			return this.districtCompleteGold;
		default:
			return 0;
		}
	}
	
	/// <summary>
	/// District uses the current report's district number, not the unlocked one.
	/// </summary>
	public string GetNextUnlockedDisplayValue(FrontendRewardNextUnlockedValue.UnlockedItem whichUnlocked)
	{
		string getMyString;
		
		switch(whichUnlocked)
		{
		case FrontendRewardNextUnlockedValue.UnlockedItem.District:
			myLevelMgr.GetDistrictDisplayName(out getMyString, lastReport.district);
			return getMyString;
		case FrontendRewardNextUnlockedValue.UnlockedItem.Tower:
			if (!lastReport.isNewTowerUnlocked)
			{
				return string.Empty;
			}
			else
			{
				// When no tower name exists for this pair, tower 0 of the next district is tried.
				// Whatever that lookup writes is returned.
				int districtNumber = lastReport.whichDistrictUnlocked;
				int towerNumber    = lastReport.whichTowerUnlocked;
				
				//Firstly, is there anything to display in occupation of this
				//district/tower combo?
				if (!myLevelMgr.GetTowerDisplayName(out getMyString, districtNumber, towerNumber))
				{
					//Next, return the next district, floor zero, or null.
					myLevelMgr.GetTowerDisplayName(out getMyString, districtNumber + 1, 0);
				}
			}
			return getMyString;
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Sends a rank event only for a first three-star result.
	/// </summary>
	void NotifyEventDistributor()
	{
		if (lastReport.isFirstThreeStar)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BadassRank));
		}
	}
}
