using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using P31RestKit.MiniJSON;

public partial class LevelManager : SingletonBehaviour<LevelManager> 
{	
	#region Events
	public System.Action<int, int, int> LevelChanged;
	public System.Action LevelCleared;
	public System.Action LevelStarted;
	public System.Action LevelQuit;
	public System.Action LevelRestarting;
	public System.Action LevelFail;
	public System.Action LevelExit;
	public System.Action OutroCinematicStarted;
	public System.Action LevelPaused;

    // These events are triggered by the flow events, and as such can be picked up by third trees such as the score manager.
    // Listening to flow events directly as an external system breaks encapsulation.
    public System.Action WaveStarted;
    public System.Action WaveCompleted;
	#endregion
	
	#region VARIABLES
	public string MainMenuSceneName = "MainMenu";
	public string ArcadeModeSceneName = "ArcadeMode";
	public string LoadingSceneName = "LoadingMap";
	
	private LevelTimeComponent levelTime = new LevelTimeComponent();
	public LevelTimeComponent LevelTime { get { return this.levelTime; } }

	/// <summary>
	/// Reference to the analytics collector.
	/// 3.2 - Added for the purpose of submitting analytics data per level.
	/// </summary>
	public LevelAnalytics Analytics { get { return this.levelAnalytics; } }
	
	/// <summary>
	/// Set by TimesUp and cleared on every scene load. While it is set, Update stops ticking
	/// InternalLevel and AllEnemyWaveCleared does nothing.
	/// </summary>
	bool timesUp = false;

    private CurrentLevelDataContainer currentLevelDataContainer;
    private HistoricalLevelDataContainer historicalLevelDataContainer;
	
	/// <summary>
	/// 3.2 - Keeps track of how many times we've used 'Play' without completing the level,
	/// as well as access to the currently played level's district params.
	/// </summary>
	private LevelAnalytics levelAnalytics;

	/// <summary>
	/// 3.5 - The current policy used for loading levels. Different policies will
	/// play flows and apply modifiers in arguable different ways
	/// </summary>
	private LevelPolicy currentPolicy;

	private LevelType m_CurrentLevelType = LevelType.Normal;
	public LevelType CurrentLevelType { get { return this.m_CurrentLevelType; } }

	private Mode currentGameMode;
	/// <summary>
	/// Any assignment, even of the same mode, unloads the persistent player's character and arms
	/// shouldTriggerModeSwitch for the next scene load.
	/// </summary>
	public Mode CurrentGameMode
	{
		get { return currentGameMode; }
		set 
		{
			// Stays true only when there is no persistent player; the analytics event reports it
			// as NoCharacterLoaded.
			bool triggerModeSwitch = true;
			
			CustomisationPlayer persistentPlayer = CustomisationPlayer.GetPersistentInstance();
			
			if(persistentPlayer != null)
			{
				persistentPlayer.UnloadCharacter();
				triggerModeSwitch = false;
			}
			
			currentGameMode = value;
			
			// Store off the current game mode, we'll use this when the next level is loaded.
			shouldTriggerModeSwitch = true;
			
			AnalyticsSubmitter.Instance.Submit(new SwitchedModeAnalyticsEvent(AnalyticsAttributes.SessionID.CurrentID, AnalyticsAttributes.PlayerLevel.CurrentLevel, AnalyticsAttributes.CampaignProgress.CurrentProgress, new AnalyticsAttributes.NoCharacterLoaded(triggerModeSwitch), new AnalyticsAttributes.NewStyleGameMode(value)));
		}
	}

	/// <summary>
	/// Consumed and cleared by the next OnLevelWasLoaded, whichever scene that is.
	/// </summary>
	private bool shouldTriggerModeSwitch;

	private NTChronomaticComponent chronoComponent;

	/// <summary>
	/// The end-of-level slow motion is scheduled with endOfLevelSlomoDuration *
	/// endOfLevelSlomoScale as its duration, so the defaults pass 3 * 0.1 = 0.3.
	/// </summary>
	public float endOfLevelSlomoScale = 0.1f;
	public float endOfLevelSlomoDuration = 3f;

	#region Outro
	/// <summary>
	/// This event is raised on change of section and/or level.
	/// </summary>
	public System.Action OnSectionEnded = null;
	#endregion
	
	/// <summary>
	/// Captured once in Start. SetPaused restores this value on resume, replacing whatever scale
	/// was active when the game paused.
	/// </summary>
	private float originalTimeScale = 0.0f;
	
	public bool WasPlayerHitThisLevel { get; private set; }
	
	private EProgressionStatus progressionStatus;

	/// <summary>
	/// Holds one entry per floor across all districts and towers, indexed by GetFloorReplayIndex.
	/// Floors past the end count as zero replays.
	/// </summary>
	private List<int> floorReplayCount;
	#endregion
	
	#region Properties
	/// The last started level.
	public CurrentLevelData justPlayedLevel
	{
		get
		{
			if(historicalLevelDataContainer != null)
				return historicalLevelDataContainer.justPlayedLevel;
			return null;
		}
	}
	
    /// A short-hand way of accessing the latest level data.
    /// This is for levels to be unlocked.
    public CurrentLevelData LatestLevel
    {
		get
		{
			if(historicalLevelDataContainer != null)
				return historicalLevelDataContainer.LatestLevel;
			return null;
		}
	}

    /// A short-hand way of accessing the last level completed.
    /// This is for levels to be played.
    public CurrentLevelData LatestCompletedLevel
    {
		get
		{
			if(historicalLevelDataContainer != null)
				return historicalLevelDataContainer.LatestCompletedLevel;
			return null;
		}
	}

    /// A short-hand way of accessing the last level completed.
    /// This is prior to LatestCompletedLevel
    public CurrentLevelData LastCompletedLevel
    {
		get
		{
			if(historicalLevelDataContainer != null)
				return historicalLevelDataContainer.LastCompletedLevel;
			return null;
		}
	}

    /// A short-hand way of accessing the last visited level.
    /// This is for levels to be played.
    public CurrentLevelData LastTowerVisitedLevel
    {
		get
		{
			if(historicalLevelDataContainer != null)
				return historicalLevelDataContainer.LastTowerVisitedLevel;
			return null;
		}
	}
	
	/// <summary>
	/// Sets and gets whether ingame time is paused. This can affect the animation speed of characters, NOT
	/// just the time on the level.
	/// 
	/// Set to <c>true</c> to pause scripted time throughout the level.
	/// Set to <c>false</c> to resume.
	/// </summary>
	public bool PauseTimeinLevel
	{
		get
		{
			return levelTime.PauseTimeinLevel;
		}
		set
		{
			if (value && LevelPaused != null)
			{
				LevelPaused();	
			}
			
			levelTime.PauseTimeinLevel = value;
		}
	}
	
	public int NumRevivesApplied { get; private set; }
	
	/// <summary>
	/// Is the game still in the process of displaying the result of player completing or failing a level.
	/// </summary>
	/// <value>The state of the outro.</value>
	public EProgressionStatus ProgressionStatus
	{
		get { return progressionStatus; }
	}
	
	public void PromptEndlessMode()
	{
		progressionStatus = EProgressionStatus.PromptingEndless;
	}
	
	public void PromptEndlessModePerks()
	{
		progressionStatus = EProgressionStatus.PromptingEndlessPerks;
	}

	/// <summary>
	/// Get the index of the last floor the player played.
	/// </summary>
	/// <param name="districtIndex"></param>
	/// <param name="towerIndex"></param>
	/// <returns></returns>
	public int GetLastVisitedFloorForTower(int districtIndex, int towerIndex)
	{
		return currentLevelDataContainer.GetLastVisitedFloorForTower(districtIndex, towerIndex);
	}

	public void SetLastVisitedFloorForTower(int districtIndex, int towerIndex, int floorIndex)
	{
		currentLevelDataContainer.SetLastVisitedFloorForTower(districtIndex, towerIndex, floorIndex);
	}

	/// <summary>
	/// Sets the replay list.
	/// </summary>
	/// <param name="replayString"> Format is the # of replays per floor index, separated by comma </param>
	public void SetReplayFloor(string replayString)
	{
		// Empty entries are dropped, and int.Parse accepts the leading space that GetReplayFloor
		// writes, so "1, 0, 2" gives [1, 0, 2]. A null string or a non-numeric entry throws, and
		// the previous list is kept.
		floorReplayCount = new List<int>(replayString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s)));
	}

	/// <summary>
	/// Gets the replay string associated with amount of replay of each floor in this district, in a comma separated list.
	/// </summary>
	/// <returns>A comma separated list of replay count.</returns>
	public string GetReplayFloor()
	{
		if (floorReplayCount != null)
		{
			string[] replayCounts = floorReplayCount.Select(i => i.ToString()).ToArray();
			return string.Join(", ", replayCounts);
		}
		
		// With no list this reports a single zero, which SetReplayFloor reads back as [0].
		return "0";
	}

	/// <summary>
	/// Requires floorReplayCount to exist; Awake creates it.
	/// </summary>
	public void ReplayFloor(int districtIndex, int towerIndex, int floorIndex)
	{
		int idx = GetFloorReplayIndex(districtIndex, towerIndex, floorIndex);
		// Unrecorded floors below idx are padded with 0, then idx gets 1. With Count 2 and idx 4,
		// entries 2 and 3 become 0 and entry 4 becomes 1.
		if (floorReplayCount.Count < idx + 1)
		{
			// if the floor wasn't entered into at all, then just add it
			while (floorReplayCount.Count < idx)
			{
				floorReplayCount.Add(0);	// add zero replay for floors between
			}
			floorReplayCount.Add(1);
		}
		else
		{
			// update just the last visited floor
			floorReplayCount[idx] = floorReplayCount[idx] + 1;
		}
	}

	public int GetFloorReplayCount(int districtIndex, int towerIndex, int floorIndex)
	{
		int idx = GetFloorReplayIndex(districtIndex, towerIndex, floorIndex);
		return floorReplayCount.Count > idx ? floorReplayCount[idx] : 0;
	}

	/// <summary>
	/// Flattens (district, tower, floor) into one index: the TotalFloorCount of every tower in
	/// earlier districts, plus every earlier tower in this district, plus floorIndex. If district 0
	/// holds towers of 5 and 4 floors, (1, 0, 2) gives 9 + 2 = 11 and (0, 1, 3) gives 5 + 3 = 8.
	/// Hidden towers are counted too. A districtIndex past the array throws.
	/// </summary>
	private int GetFloorReplayIndex(int districtIndex, int towerIndex, int floorIndex)
	{
		int idx = 0;
		for (int i = 0; i < districtIndex + 1; ++i)
		{
			if (i < districtIndex)
			{
				for (int j = 0; j < currentLevelDataContainer.gameParams.Districts[i].TowerWithinDistrict.Length; ++j)
				{
					idx += currentLevelDataContainer.gameParams.Districts[i].TowerWithinDistrict[j].TotalFloorCount;
				}
			}
			else
			{
				// When towerIndex is at or past the tower count, the loop ends before floorIndex
				// is added, so the result is the district's starting index.
				for (int j = 0; j < towerIndex + 1 && j < currentLevelDataContainer.gameParams.Districts[i].TowerWithinDistrict.Length; ++j)
				{

					if (j < towerIndex)
					{
						idx += currentLevelDataContainer.gameParams.Districts[i].TowerWithinDistrict[j].TotalFloorCount;
					}
					else
					{
						idx += floorIndex;
					}
				}
			}
		}
		return idx;
	}
	#endregion
	
	#region MonoBehaviour Implementations
	protected void Awake()
	{
		historicalLevelDataContainer = new HistoricalLevelDataContainer();
		currentLevelDataContainer = new CurrentLevelDataContainer();
		levelAnalytics = new LevelAnalytics();

		// Setting -1 on every index makes any real floor, including (0, 0, 0), compare greater in
		// SetLatestCompletedLevelData.
		historicalLevelDataContainer.SetLatestCompletedLevel(-1, -1, -1);

		SingletonBehaviour<SaveData>.Instance.LoadLevelProgression();

		// Keeps a list that SetReplayFloor has already set.
		if (floorReplayCount == null)
			floorReplayCount = new List<int>();

		chronoComponent = GetComponent<NTChronomaticComponent>();
	}
	
	/// <summary>
	/// Initialization of VARIABLES goes here
	/// </summary>
	void Start() 
	{
		SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(DrawDebug);

		originalTimeScale = Time.timeScale;
		
		LevelTime.Init();
		LevelTime.RegisterTimeUpDel(TimesUp);

        // The factory forwards wave start and completion to WaveStarted and WaveCompleted. The
        // binders and the score manager attach to it, so it must exist before them.
        flowFactory = new LevelFlowFactory(OnWaveStarted, OnWaveCompleted);

        hudNumbersBinder = new HUDNumbersBinder(currentLevelDataContainer.gameParams.HUDNumbers);
        hudNumbersBinder.Bind(flowFactory);
        hudNumbersBinder.Bind(SingletonBehaviour<StaminaBridge>.Instance);
        hudNumbersBinder.Bind(SingletonBehaviour<TutorialManager>.Instance); //Tutorial has no instance right now, but this is future proofing
        SingletonBehaviour<ScoreManager>.Instance.Bind(flowFactory);

        // A placeholder level with no flows and no cleared callback. StartLevelFlowSystem replaces
        // it once a level's parameters are registered.
        FlowRunner runner = new FlowRunner(new List<FlowParameters>(), flowFactory);
        InternalLevel = new Level(null, runner);
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update()
	{
		LevelTime.Update(Time.deltaTime);

        if (InternalLevel != null && !timesUp)
        {
            InternalLevel.Update();
        }
	}
	#endregion

	/// <summary>
	/// Any type other than Normal or Endless falls back to the index-based policy and to Normal.
	/// </summary>
	public void AssignLevelPolicy(LevelType levelType)
	{
		// Decide which policy to use for applying game modifiers once we've initialized
		// the level (character, perks, etc). Note that the distinction between the policies
		// is becoming less clear and will need to be refactored when we have time

		if (levelType == LevelType.Normal)
		{
			currentPolicy = new LevelPolicy_IndexBased();
			m_CurrentLevelType = LevelType.Normal;
		}
		else if (levelType == LevelType.Endless)
		{
			currentPolicy = new LevelPolicy_Endless();
			m_CurrentLevelType = LevelType.Endless;
		}
		else
		{
			// Warning, shouldn't ever need to hit this case
			currentPolicy = new LevelPolicy_IndexBased();
			m_CurrentLevelType = LevelType.Normal;
		}
	}
	
	/// <summary>
	/// Pausing sets the time scale to 0 and raises LevelPaused through PauseTimeinLevel. Resuming
	/// restores the scale captured in Start, so an active slow motion is not resumed. While a
	/// cinematic is active, resuming leaves input disabled.
	/// </summary>
	public void SetPaused(bool pause)
	{
		SingletonBehaviour<AudioManager>.Instance.SetAudioPaused(pause);
		
		if(pause)
		{
			PauseTimeinLevel = true;
			SingletonBehaviour<InputFacade>.Instance.InputDisabled = true;
			Time.timeScale = 0.0f;
		}
		else
		{				
			PauseTimeinLevel = false;

            if (!Singleton<CinematicMode>.Instance.IsActive)
            {
                SingletonBehaviour<InputFacade>.Instance.InputDisabled = false;
            }

		    Time.timeScale = originalTimeScale;
		}
		
		if(SingletonBehaviour<TutorialManager>.Instance.IsTutorialActiveNow)
		{
	      SingletonBehaviour<TutorialManager>.Instance.PauseTutorial( pause );
		}
	}
	
	#region Event Registrations
    // These delegates are registered when we intialise our level, and intended to translate the static events as seen from flow,
    // into member events.
    private void OnWaveStarted()
    {
        if (WaveStarted != null)
        {
            WaveStarted();
        }
    }

    private void OnWaveCompleted()
    {
        if (WaveCompleted != null)
        {
            WaveCompleted();
        }
    }

	public void OnPlayerEvaded()
	{
		levelAnalytics.OnPlayerEvaded();
	}
	
	public void OnEnemyMissed()
	{
		levelAnalytics.OnEnemyMissed();
	}
	
	public void OnPlayerAttacked(AnalyticsAttributes.FirstContactType.ActionType attackType, AnalyticsAttributes.NumKicksExecuted.KickDirection kickDirection, int attackDamage)
	{
		levelAnalytics.OnPlayerAttacked(attackType, kickDirection, attackDamage);
	}
	
	public void OnPlayerAttackStarted(CombatAttack attack)
	{
		levelAnalytics.OnPlayerAttackStarted(attack);
	}

	public void OnEnemyContacted(CombatContact contact)
	{
		levelAnalytics.OnEnemyContacted(contact);	
	}

	public void OnPlayerPerformCombo(int comboId)
	{
		levelAnalytics.OnPlayerPerformCombo(comboId);
	}
	
	public void OnPlayerJumped()
	{
		levelAnalytics.OnPlayerJumped();
	}

	public void OnPlayerCrouched()
	{
		levelAnalytics.OnPlayerCrouched();
	}
	
	public void OnPlayerHitEnemy(AnalyticsAttributes.FirstContactType.ActionType attackType, 
	                             AnalyticsAttributes.NumKicksExecuted.KickDirection kickDirection)
	{
		levelAnalytics.OnPlayerHitEnemy(attackType, kickDirection);
	}
	
	/// <summary>
	/// Hits negated by the vest still reach analytics but do not mark the player as hit.
	/// </summary>
	public void OnPlayerHitByEnemy(CombatContact contact, bool vestNegated)
	{
		levelAnalytics.OnPlayerHitByEnemy(contact.Attack.Attacker);
		levelAnalytics.OnPlayerHitByEnemyActualDamage(contact, vestNegated);
		
		if(vestNegated == false)
			WasPlayerHitThisLevel = true;
	}
	
	public void OnPlayerUsedSmartBomb()
	{
		levelAnalytics.OnPlayerUsedSmartBomb();
	}
	
	public void OnHitCountReset(int lastHits)
	{
		levelAnalytics.OnHitReset(lastHits);
	}
	#endregion
	
	#region Load Level / Rewards Screen
	/// <summary>
	/// Completion action to switch to the loading screen.
	/// </summary>
    public void LevelComplete()
	{
		// Raises LevelPaused before any cleanup. With no current tower, nothing is recorded and no
		// reward screen loads, but challenge mode still stops and the timer still resets.
		PauseTimeinLevel = true;
		
		CleanupPersistentData();
		CleanupCurrentLevelRelatedData();

		bool isDistComplete = false;
		bool isTowerComplete = false;
		bool hasReachedLastTowerInLastDist = false;

        if (currentLevelDataContainer.currentTowerParams != null)
        {
            int districtIndex = currentLevelDataContainer.currentDistrictParams.Index;
            int towerIndex = currentLevelDataContainer.currentTowerParams.TowerIndex;
            int floorIndex = currentLevelDataContainer.currentFloorIdx;

            // This function returns whether or not the level was just completed. We use this to decide whether
            // or not we want to call the analytics for completing the first level. This should DEFINITELY be changed
            // later when implementing analytics for multiple player profiles!
            bool justCompletedLevel = SetLatestCompletedLevelData(currentLevelDataContainer.currentDistrictParams.Index, currentLevelDataContainer.currentTowerParams.TowerIndex, currentLevelDataContainer.currentFloorIdx);
            
            levelAnalytics.OnFloorComplete(historicalLevelDataContainer, currentLevelDataContainer, justCompletedLevel);

			//Store off the last completed level.
			SetLastCompletedLevelData(currentLevelDataContainer.currentDistrictParams.Index, currentLevelDataContainer.currentTowerParams.TowerIndex, currentLevelDataContainer.currentFloorIdx);

			// store off the last played floor; same as last completed floor
			SetLastVisitedFloorForTower(districtIndex, towerIndex, floorIndex);

            progressionStatus = EProgressionStatus.CompletedFloor;

			// Floors are summed over all FloorData entries. With entries of 3 and 2 floors the
			// count is 5, and completing index 4 completes the tower.
			int floorCount = 0;
			foreach (FloorData floorData in currentLevelDataContainer.currentTowerParams.FloorData)
			{
				floorCount += floorData.NumberOfFloors;
			}

			if (currentLevelDataContainer.currentFloorIdx + 1 >= floorCount)
			{
				isTowerComplete = true;
			}

			if (isTowerComplete)
			{
				hasReachedLastTowerInLastDist = currentLevelDataContainer.currentDistrictParams.IsLastTower(currentLevelDataContainer.currentTowerParams.TowerIndex);

				// True only when the current district is the last entry of Districts.
				isDistComplete = currentLevelDataContainer.gameParams.Districts[currentLevelDataContainer.gameParams.Districts.Length - 1].Index == currentLevelDataContainer.currentDistrictParams.Index;

				if (hasReachedLastTowerInLastDist)
				{
					progressionStatus = EProgressionStatus.LastLevel;
					
				}
				else
				{
					progressionStatus = EProgressionStatus.CompletedTower;
				}

				// After a district's last tower, the latest level moves to the first floor of the
				// next district. On the last district it is left unchanged.
				if (hasReachedLastTowerInLastDist)
				{
					// Only change the Districts index if we haven't reached the end yet.
					if(!isDistComplete)
						currentLevelDataContainer.SetLatestLevelData(FindNextDistrictParams(), FindNextTowerParams(), 0, historicalLevelDataContainer);
				}
				else
				{
					// FindNextTowerParams follows the AllTowers order, not this district's tower
					// array.
					currentLevelDataContainer.SetLatestLevelData(currentLevelDataContainer.currentDistrictParams, FindNextTowerParams(), 0, historicalLevelDataContainer);
				}
			}
			else
			{
                currentLevelDataContainer.SetLatestLevelData(currentLevelDataContainer.currentDistrictParams, currentLevelDataContainer.currentTowerParams, currentLevelDataContainer.currentFloorIdx + 1, historicalLevelDataContainer);
			}
			
			// if the floor numbers mismatch, it means we replayed the level, so set the real last visited floor instead
			if (floorIndex != currentLevelDataContainer.currentFloorIdx)
			{
				SetLastVisitedFloorForTower(currentLevelDataContainer.currentDistrictParams.Index, currentLevelDataContainer.currentTowerParams.TowerIndex, currentLevelDataContainer.currentFloorIdx);
			}

			// The indices were captured above because the tower and district are cleared before
			// the reward screen loads.
			currentLevelDataContainer.currentTowerParams = null;
			currentLevelDataContainer.currentDistrictParams = null;
			LoadRewardScreen(true, hasReachedLastTowerInLastDist, isTowerComplete, districtIndex, towerIndex, floorIndex, false);
		}

		StopChallengeMode();
		SingletonBehaviour<LevelManager>.Instance.LevelTime.ResetTimer();
	}
	
	/// <summary>
	/// Completion action when the game runs off of time or other failure conditions.
	/// Switches to the loading screen.
	/// </summary>
	public void LevelFailed(bool timeRanOut = false)
	{
        // Requires a current district and tower; both are read below without a null check.
        PauseTimeinLevel = true;

		progressionStatus = EProgressionStatus.JustFailed;

		CleanupPersistentData();
		CleanupCurrentLevelRelatedData();

        // Captured before the policy runs and before the parameters are cleared below.
        int districtIndex = currentLevelDataContainer.currentDistrictParams.Index;
        int towerIndex = currentLevelDataContainer.currentTowerParams.TowerIndex;

        currentPolicy.LevelFailed(historicalLevelDataContainer, currentLevelDataContainer, levelAnalytics, levelTime, timeRanOut);
		
		currentLevelDataContainer.currentTowerParams = null;
		currentLevelDataContainer.currentDistrictParams = null;

		LoadRewardScreen(false, false, false, districtIndex, towerIndex, currentLevelDataContainer.currentFloorIdx, timeRanOut);
		
		StopChallengeMode();
		LevelTime.ResetTimer();
		
		// These events fire after the reward screen load has been started.
		if (LevelFail != null)
		{
			LevelFail();		// fire off the event for level failure
		}
		
		if (LevelExit != null)
		{
			LevelExit();		// fire off the event for leaving a level
		}
	}
	
	/// <summary>
	/// Completion action when player exits the level via the pause menu.
	/// Switches to the loading screen.
	/// </summary>
	public void LevelExited()
	{
        PauseTimeinLevel = true;

		progressionStatus = EProgressionStatus.JustFailed;
		
		CleanupPersistentData();
		CleanupCurrentLevelRelatedData();

		currentPolicy.LevelExited(historicalLevelDataContainer, currentLevelDataContainer, levelTime);
        currentLevelDataContainer.currentTowerParams = null;
        currentLevelDataContainer.currentDistrictParams = null;

		AnalyticsSubmitter.Instance.SubmitPlaytimeEnd(LevelTime.ElapsedFloatTime);
		
		StopChallengeMode();
		LevelTime.ResetTimer();

		if (LevelQuit != null)
		{
			LevelQuit();		// fire off the event for leaving a level (specific exit event type)
		}

		if (LevelExit != null)
		{
			LevelExit();		// fire off the event for leaving a level
		}

        // This path shows no reward screen, so the level is stopped and the enemy callbacks are
        // removed here, as LoadRewardScreen does on the other paths.
        if (InternalLevel != null)
        {
            InternalLevel.Stop();
        }
        InternalLevel = null;
        EnemyController.EnemySpawned -= RegisterEnemyCallbacks;
        EnemyController.EnemyDestroyed -= UnregisterEnemyCallbacks;
	}
	#endregion
	
	#region ...
	/// <summary>
	/// 3.7 - Added to tell the Story Cinematic to start.
	/// </summary>
	public void AllEnemyWaveCleared()
	{
        // Once time has run out, clearing the last wave no longer starts the outro.
        if (timesUp)
        {
            return;
        }

		SingletonBehaviour<InputFacade>.Instance.InputDisabled = true;
		PauseTimeinLevel = true;

		//Add in a slomo go-forward
		if(chronoComponent != null)
		{
			// The outro is reached only through this slow-motion callback. Without
			// chronoComponent, LevelCleared still fires but TriggerOutroCinematic is not called
			// from here.
			chronoComponent.ScheduleSloMoDuration(endOfLevelSlomoScale, endOfLevelSlomoDuration * endOfLevelSlomoScale,
			                                      TriggerOutroCinematic);
		}
		
		// Fires immediately, before the slow motion ends.
		if (LevelCleared != null)
		{
			LevelCleared();
		}
	}

    /// <summary>
    /// Registered with LevelTime in Start. InternalLevel is null once a level has been left.
    /// </summary>
    private void TimesUp()
    {
        timesUp = true;

        if (SingletonBehaviour<AICoordinator>.Instance != null)
        {
            SingletonBehaviour<AICoordinator>.Instance.StopAllEnemiesAttacking();
        }

        if (InternalLevel != null)
        {
            InternalLevel.Stop();
        }
    }

	/// <summary>
	/// Used by the AttackController.
	/// </summary>
	/// <param name="SectionSides"></param>
	/// <returns></returns>
	public bool GetCurrentSectionSides(out Vector3[] SectionSides)
	{
        // Sides are reported only when exactly two are present.
        if (currentLevelDataContainer.levelData != null && currentLevelDataContainer.levelData.CurrentSectionSides.Length == 2)
		{
			SectionSides = currentLevelDataContainer.levelData.CurrentSectionSides;
			return true;
		}

		SectionSides = null;
		return false;
	}
	
	private void EndPreviousSection()
	{
		if(OnSectionEnded != null)
			OnSectionEnded(); //Triggers EndOfSectionNotifications
	}
	
	/// <summary>
	/// Used by the TowerRotater and the LevelGenerationTool.
	/// </summary>
	public void SetNextSection(bool reset)
	{
		// OnSectionEnded fires even when there is no level data to advance.
		EndPreviousSection();

        if (currentLevelDataContainer.currentTowerParams != null && currentLevelDataContainer.levelData != null)
        {
            // Each section is an equal share of the level length. A length of 60 over 3 sections
            // gives 20, so a reset yields [x0, x0 + 20] and each advance moves both sides right by
            // 20. currentSectionIdx is not bounded by the section count.
            float SectionLengthX = currentLevelDataContainer.levelData.GetLevelLengthX() / currentLevelDataContainer.currentTowerParams.GetFloorSectionsCount(currentLevelDataContainer.currentFloorIdx);

            if (reset)
            {
                currentLevelDataContainer.currentSectionIdx = 0;
                currentLevelDataContainer.levelData.CurrentSectionSides[0] = currentLevelDataContainer.levelData.LevelSides[0];
                currentLevelDataContainer.levelData.CurrentSectionSides[1] = currentLevelDataContainer.levelData.LevelSides[0] + Vector3.right * SectionLengthX;
            }
            else
            {
                currentLevelDataContainer.currentSectionIdx++;
                currentLevelDataContainer.levelData.CurrentSectionSides[0] = currentLevelDataContainer.levelData.CurrentSectionSides[1];
                currentLevelDataContainer.levelData.CurrentSectionSides[1] = currentLevelDataContainer.levelData.CurrentSectionSides[1] + Vector3.right * SectionLengthX;
            }
        }
	}

    /// <summary>
    /// Assuming alignment on X axis only, calculate the center based on the two fixed zoom positions
    /// </summary>
    /// <returns></returns>
	public Vector3 GetSectionMiddle()
	{
        // Requires levelData; it is read without a null check.
        return (currentLevelDataContainer.levelData.CurrentSectionSides[0] + currentLevelDataContainer.levelData.CurrentSectionSides[1]) / 2.0f;
	}

    /// <summary>
    /// Get the set LevelSides
    /// </summary>
    /// <param name="LevelSides"></param>
    /// <returns></returns>
	public bool GetLevelSides(out Vector3[] LevelSides)
	{
        if (currentLevelDataContainer.levelData != null && currentLevelDataContainer.levelData.LevelSides.Length == 2)
		{
			LevelSides = currentLevelDataContainer.levelData.LevelSides;
			return true;
		}
		
		LevelSides = null;
		return false;
	}

	/// <summary>
	/// Used to calculate the "percentage" that an object is away from the game level limits.
	/// I.e. To find the percentage that a port marker is between two sides.
	/// </summary>
	public float LevelSidePercentage(Vector3 Position )
	{
		// Returns 0 when no sides are set. With sides at x = 0 and x = 10, x = 4 gives 0.4. At x =
		// -2 the sign flips and the result clamps to 0, and x = 12 clamps to 1. The full 3D
		// distance is used, so an offset on y or z raises the value.
		Vector3[] LevelSides;
		if (!GetLevelSides(out LevelSides))
		{
			return 0.0f;
		}

		Vector3 toPosition = LevelSides[0] - Position;
		Vector3 total = (LevelSides[0] - LevelSides[1]);

        float signX = Vector3.Dot(toPosition, total) > 0 ? 1 : -1;
        return Mathf.Clamp(signX * toPosition.magnitude / total.magnitude, 0.0f, 1.0f);
	}
	
	/// <summary>
	/// Set the level dimensions through the current level policy
	/// </summary>
	private void SetupLevelSides()
	{
        if (currentLevelDataContainer.levelData == null)
        {
            return;
        }

        currentPolicy.SetupLevelSides(historicalLevelDataContainer, currentLevelDataContainer);
	}
	
	/// <summary>
	/// Sets the a level sides for a straight 0 in height map.
	/// </summary>
	public void SetLevelSides(float leftmostTile, float rightmostTile)
	{
		// Requires levelData. y and z are fixed at 0, and the sections restart from the first one.
		currentLevelDataContainer.levelData.LevelSides[0] = new Vector3(leftmostTile, 0.0f, 0.0f );
		currentLevelDataContainer.levelData.LevelSides[1] = new Vector3(rightmostTile, 0.0f, 0.0f);
		
		SetNextSection(true);
	}
	
	/// <summary>
	/// Restarts the most recently played level.
	/// </summary>
	public void LoadLevelJustPlayed()
	{
		// Requires justPlayedLevel to be non-null. LevelRestarting and LevelExit fire before the
		// load starts.
		if (LevelRestarting != null)
		{
			LevelRestarting();		// fire off the event for retrying a level
		}

		if (LevelExit != null)
		{
			LevelExit();		// fire off the event for leaving a level
		}

        LoadLevel(justPlayedLevel.DistrictIndex, justPlayedLevel.TowerIndex, justPlayedLevel.FloorIndex, justPlayedLevel.IsEndless);
	}

	/// <summary>
	/// LoadLevel ignores the indices for endless and uses the endless district's first tower.
	/// </summary>
	public void LoadEndlessMode()
	{
		LoadLevel(0, 0, 0, true);
	}
	
	/// <summary>
	/// A convenience function to load the latest level.
	/// </summary>
	public void LoadLatestLevel()
	{
		CurrentLevelData cLevelData = SingletonBehaviour<LevelManager>.Instance.LatestLevel;
        LoadLevel(cLevelData.DistrictIndex, cLevelData.TowerIndex, cLevelData.FloorIndex, cLevelData.IsEndless);
	}
	
	/// <summary>
	/// Performs a "Load Level", then, when the Loading Screen is done loading,
	/// asynchronously loads the level that was selected.
	/// 
	/// distirctIndex - The 0 based index for the District.
	/// towerIndex - The 0 based index for the Tower in the district.
	/// </summary>
	public void LoadLevel(int districtIndex, int towerIndex, int floorIndex, bool isEndless)
	{
		// Out-of-range indices resolve to null parameters. No scene load then starts, but the
		// persistent parent has already been destroyed and the policy has already been assigned.
		CleanupPersistentData();

		if (!isEndless)
		{
			currentLevelDataContainer.SetLatestLevelData(FindDistrictParameters(districtIndex), FindTowerParameters(districtIndex, towerIndex), floorIndex, historicalLevelDataContainer);
			AssignLevelPolicy(LevelType.Normal);
		}
		else
		{
			DistrictParameters district = currentLevelDataContainer.GetEndlessDistrict();

			currentLevelDataContainer.SetLatestLevelData(district, district.TowerWithinDistrict[0], historicalLevelDataContainer);
			AssignLevelPolicy(LevelType.Endless);
		}

        if (currentLevelDataContainer.currentTowerParams != null)
        {
            if (LevelChanged != null)
            {
                LevelChanged(currentLevelDataContainer.currentDistrictParams.Index, currentLevelDataContainer.currentTowerParams.TowerIndex, currentLevelDataContainer.currentFloorIdx);
            }

            StartCoroutine(LoadLevelInternalWithLoadingMap(currentLevelDataContainer.currentTowerParams.TowerName, false));
        }
	}
	
	/// <summary>
	/// Called by: 
	/// 	the DistrictPanelView when a tower is selected. 
	/// 	The AttackController to just load the next level.
	/// 
	/// TowerName - Example value: Initiation
	/// SubLevelIndex - 0 - Based :0, 1, 2 ,3. 
	/// 				Refers to the index of sublevels in the order from the Sublevels Array in Towers, and NOT
	/// 				the actual sublevel title.
	/// 				
	/// returns - true if successful.
	/// </summary>
	public bool LoadLevelByIndex(string TowerName, int SubLevelIndex)
	{
		// Requires a policy, assigned by LoadLevel or AssignLevelPolicy. Returns false without
		// loading for an empty name, a negative index or a refusal by the policy. Persistent data
		// is destroyed only after the argument checks pass.
		if (string.IsNullOrEmpty(TowerName))
		{
			return false;
		}
		else if (SubLevelIndex < 0)
		{
			return false;
		}

		CleanupPersistentData();

		if (!currentPolicy.LoadLevelByIndex(TowerName, SubLevelIndex, currentLevelDataContainer, historicalLevelDataContainer))
		{
			return false;
		}

		if (LevelChanged != null)
		{
			LevelChanged(currentLevelDataContainer.currentDistrictParams.Index, currentLevelDataContainer.currentTowerParams.TowerIndex, currentLevelDataContainer.currentFloorIdx);
		}

		StartCoroutine(LoadLevelInternalWithLoadingMap(currentLevelDataContainer.currentTowerParams.TowerName, false));

		return true;
	}
	
	// Asynchronously loads levels.
	// All calls to Application.LoadLevelAsync are done at the beginning of the coroutine, to avoid crashes on iOS builds.
	// Unused assets are released just before loading the next scene, 
	// to free up memory and reduce risk of crashing, esp on iOS
	private IEnumerator LoadLevelInternalWithLoadingMap(string towerName, bool unloadAsset)
	{
		IPanelContainer container = HUDServiceLocator.GetStarPanelContainer();
		// Waits for the outro panel to close before the loading scene replaces it.
		while (container.IsOutroPanelActive())
		{
			yield return new WaitForEndOfFrame();
		}

		AsyncOperation async = null;
		async = Application.LoadLevelAsync(LoadingSceneName);
		yield return async;
		
		async = Resources.UnloadUnusedAssets();
		yield return async;
		
		System.GC.Collect();

		//Build the gear database. This has to run after Loading Map loads. This should be the
		//only place where this call happens.
		RegenerateGear();
		
		async = Application.LoadLevelAsync(towerName);
		yield return async;
		
		// Runs only after the target scene has loaded.
		if (unloadAsset)
		{
			UnloadAssets();
		}
	}

	/// <summary>
	/// Unlike LoadLevelInternalWithLoadingMap, this does not wait for the outro panel. The callback
	/// runs after the target scene load and the optional unload.
	/// </summary>
	private IEnumerator LoadLevelInternalWithLoadingMapAndCallback(string towerName, bool unloadAsset, Action callback)
	{
		AsyncOperation async = null;
		async = Application.LoadLevelAsync(LoadingSceneName);
		yield return async;

		async = Resources.UnloadUnusedAssets();
		yield return async;
		
		GC.Collect();

		//Build the gear database. This has to run after Loading Map loads. This should be the
		//only place where this call happens.
		RegenerateGear();

		async = Application.LoadLevelAsync(towerName);
		yield return async;
		
		if (unloadAsset)
		{
			UnloadAssets();
		}
		if (callback != null)
		{
			callback();
		}
	}
	
	/// <summary>
	/// Determine if the selected tower is playable
	/// </summary>
	/// <param name="TowerName">Tower name</param>
	/// <returns>True if so, false otherwise</returns>
	public bool IsLoadLevelByIndexPossible(string TowerName, int SubLevelIndex)
	{
		return currentPolicy.IsLoadLevelByIndexPossible(TowerName, SubLevelIndex);
	}

	/// <summary>
	/// Invokes the reward screen to display player progress and accolades. Note that the screen is part of the MenuFrontend.
	/// </summary>
	/// <param name="success">If set to <c>true</c> all levels were completed successfully.</param>
	private void LoadRewardScreen(bool success, bool distComplete, bool towerComplete, int districtIndex,
								  int towerIndex, int floorIndex, bool outOfTime)
	{
		// With no persistent menu bridge, the latest level is reloaded directly. On that path
		// LevelExit does not fire here and InternalLevel is not stopped.
		FrontendMenuBridge persistentMenuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
		if (persistentMenuBridge != null)
		{
            currentPolicy.LoadRewardScreen(success, distComplete, towerComplete, districtIndex, towerIndex, floorIndex, outOfTime, persistentMenuBridge, LevelTime);
            
			if (LevelExit != null)
			{
				LevelExit();		// fire off the event for leaving a level
			}

            // InternalLevel stays null until the next StartLevelFlowSystem; Update checks for
            // that.
            if (InternalLevel != null)
            {
                InternalLevel.Stop();
            }
            InternalLevel = null;
            EnemyController.EnemySpawned -= RegisterEnemyCallbacks;
            EnemyController.EnemyDestroyed -= UnregisterEnemyCallbacks;
            // The policy decides the destination scene.
            StartCoroutine(LoadLevelInternalWithLoadingMap(currentPolicy.GetMainMenuName(), true));
		}
		else
		{
			LoadLatestLevel();
		}
	}

	/// <summary>
	/// 3.5 - Context aware loading of the character screen
	/// </summary>
	public void ReturnToCharacterScreen()
	{
		// Endless returns to the arcade scene; every other type returns to the main menu.
		if (CurrentLevelType == LevelType.Normal)
		{
			LoadMainMenu(null);
		}
		else
		{
			LoadArcadeMenu(null);
		}
	}

	/// <summary>
	/// Invokes the Main Menu to display player options (characters, unlocks).
	/// 
	/// callback - A delegate which will be invoked when the Main Menu has loaded.
	/// </summary>
	public void LoadMainMenu(Action callback)
	{
		// Without a persistent menu bridge nothing loads and the callback is never invoked.
		// LoadArcadeMenu behaves the same way.
		FrontendMenuBridge persistentMenuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
		
		if (persistentMenuBridge != null)
		{
			persistentMenuBridge.RequestCharacterScreen();
			StartCoroutine(LoadLevelInternalWithLoadingMapAndCallback(MainMenuSceneName, true, callback));
		}
	}

    /// <summary>
    /// Same as LoadMainMenu, but it does not request the character screen.
    /// </summary>
    public void LoadMainMenuForRecommendedGear(Action callback)
    {
        FrontendMenuBridge persistentMenuBridge = FrontendMenuBridge.GetPersistentMenuBridge();

        if (persistentMenuBridge != null)
        {
            StartCoroutine(LoadLevelInternalWithLoadingMapAndCallback(MainMenuSceneName, true, callback));
        }
    }

	/// <summary>
	/// 3.5 - Provided so that we can load the main menu with the arcade buttons instead
	/// 
	/// callback - A delegate which will be invoked when the Main Menu has loaded.
	/// </summary>
	public void LoadArcadeMenu(Action callback)
	{
		FrontendMenuBridge persistentMenuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
		
		if (persistentMenuBridge != null)
		{
			persistentMenuBridge.RequestCharacterScreen();
			StartCoroutine(LoadLevelInternalWithLoadingMapAndCallback(ArcadeModeSceneName, true, callback));
		}
	}

	/// <summary>
	/// Loads the Map Screen (districts, towers)
	/// 
	/// callback - A delegate which will be invoked when the Map Screen has loaded.
	/// </summary>
	public void LoadMapScreen(Action callback)
	{
		// Unlike the other menu loads, this needs no menu bridge.
		StartCoroutine(LoadLevelInternalWithLoadingMapAndCallback("MapScreen", true, callback));
	}
	#endregion
	
	/// <summary>
	/// Cleans up objects inside the persistent scene responsible for controlling flows and the particle pool.
	/// </summary>
	private void CleanupPersistentData()
	{
		// Runs before every level load and at every level end. Only one object with the tag is
		// found and destroyed.
		GameObject persistentParent = GameObject.FindGameObjectWithTag("PersistentParent");
		UnityEngine.Object.DestroyImmediate(persistentParent);
	}
	
	/// <summary>
	/// Call before loading a new level.
	/// </summary>
	private void CleanupCurrentLevelRelatedData()
	{
        currentLevelDataContainer.currentLevelParameters = null;
	}

	/// <summary>
	/// Loads the current floor's scene in the distrct/tower.
	/// Called once all the assets for the level have loaded.
	/// 				
	/// Does not call Level Cleared event.
	/// </summary>
	private void LoadNextSubLevel()
	{
		// Maps the tower-wide floor index onto the scene lists of the FloorData entries. With
		// entries of 3 and 2 scenes, index 4 skips the first entry (4 ≥ 3) and loads scene 4 - 3 =
		// 1 of the second. A negative index loads the very first scene, and an index past all
		// scenes loads nothing. This counts GeneratedFloorScenes, while LevelComplete counts
		// NumberOfFloors.
		int levelIndex = 0;

        if (currentLevelDataContainer.currentTowerParams != null)
        {
            foreach (FloorData levelName in currentLevelDataContainer.currentTowerParams.FloorData)
            {
                if (currentLevelDataContainer.currentFloorIdx < 0)
                {
                    Application.LoadLevel(levelName.GeneratedFloorScenes[0]);
                    break;
                }
                else if (currentLevelDataContainer.currentFloorIdx < levelName.GeneratedFloorScenes.Count + levelIndex)
                {
                    Application.LoadLevel(levelName.GeneratedFloorScenes[currentLevelDataContainer.currentFloorIdx - levelIndex]);
                    break;
                }

                levelIndex += levelName.GeneratedFloorScenes.Count;
            }
        }
	}

	/// <summary>
	/// Stop Challenge mode if one in progress
	/// </summary>
	public void StopChallengeMode()
	{
		if (SingletonBehaviour<ChallengeMgr>.Instance.IsChallengeMode)
		{
			SingletonBehaviour<ChallengeMgr>.Instance.StopChallengeMode();
		}
	}

	/*-----------------------------------------------*/
	#region Helper Functions
	
	/// <summary>
	/// Helper function for tearing out all the loopy-ness present in the LevelProgression.
	/// </summary>
	public DistrictParameters FindDistrictParameters(int DistrictIndex)
	{
		// Returns null for a negative or past-the-end index.
		if (DistrictIndex < 0)
		{
			return null;
		}
		else if (currentLevelDataContainer.gameParams.Districts.Length <= DistrictIndex)
		{
			return null;
		}

		return currentLevelDataContainer.gameParams.Districts[DistrictIndex];
	}

	/// <summary>
	/// Param receiver for a tower name. Does not care about the format of the tower.
	/// </summary>
	public DistrictParameters FindDistrictParameters(string TowerName)
	{
		if (string.IsNullOrEmpty(TowerName))
		{
			return null;
		}

		foreach (DistrictParameters dParams in currentLevelDataContainer.gameParams.Districts)
		{
			if (dParams.DoesTowerExist(TowerName))
			{
				return dParams;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Helper function for tearing out all the loopy-ness present in the LevelProgression.
	/// </summary>
	public TowerParameters FindTowerParameters(int DistrictIndex, int TowerIndex)
	{
		if (DistrictIndex < 0)
		{
			return null;
		}
		else if (currentLevelDataContainer.gameParams.Districts.Length <= DistrictIndex)
		{
			return null;
		}
		else if (TowerIndex < 0)
		{
			return null;
		}
		else if (currentLevelDataContainer.gameParams.Districts[DistrictIndex].TowerWithinDistrict.Length <= TowerIndex )
		{
			return null;
		}

		return currentLevelDataContainer.gameParams.Districts[DistrictIndex].TowerWithinDistrict[TowerIndex];
	}

	/// <summary>
	/// Param receiver for a tower name.
	/// </summary>
	public TowerParameters FindTowerParameters(string TowerName )
	{
		if (string.IsNullOrEmpty(TowerName))
		{
			return null;
		}
		
		// Since the game will attempt to load TowerParameters based on the tower name, we don't usually
		// care about the tower name format.
		foreach (TowerParameters tParams in currentLevelDataContainer.gameParams.AllTowers)
		{
			// Spaces are ignored on both sides, so "Tower A" matches "TowerA". The first match in
			// AllTowers wins.
			if (TowerName.Replace(" ", string.Empty) == tParams.TowerName.Replace(" ", string.Empty)
			    || string.IsNullOrEmpty(TowerName))
			{
				return tParams;
			}
		}

		return null;
	}

	/// <summary>
	/// This function is used to find parameters from endless mode towers.
	/// It's required to assist the analytics functions in getting access to the tower param
	/// </summary>
	public TowerParameters FindEndlessTowerParameters(string TowerName)
	{
		if (string.IsNullOrEmpty(TowerName))
		{
			return null;
		}
		
		foreach(TowerParameters tParams in currentLevelDataContainer.gameParams.EndlessDistrict.TowerWithinDistrict)
		{
			if (TowerName.Replace(" ", string.Empty) == tParams.TowerName.Replace(" ", string.Empty) || string.IsNullOrEmpty(TowerName))
			{
				return tParams;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// In the case the player finish a tower/district, this method create a way to get the next district.
	/// </summary>
	private DistrictParameters FindNextDistrictParams()
	{
		// Returns the entry after the current one in Districts, or null when the current district
		// is last or not in the array.
		if (currentLevelDataContainer.currentDistrictParams == null)
			return null;
		
		bool foundCurrentDist = false;
		
		foreach(DistrictParameters dParam in currentLevelDataContainer.gameParams.Districts)
		{
			if (foundCurrentDist == true)
				return dParam;
			
			if (foundCurrentDist == false && dParam == currentLevelDataContainer.currentDistrictParams)
				foundCurrentDist = true;
		}
		
		return null;
	}

	/// <summary>
	/// Provides convenient access to get the next tower. Needed for outro screen VFX.
	/// </summary>
	/// <returns></returns>
	private TowerParameters FindNextTowerParams()
	{
		// Returns the entry after the current one in AllTowers, which can lie in another district.
		// Returns null after the last tower.
		if (currentLevelDataContainer.currentTowerParams == null)
			return null;
		
		bool foundCurrentTower = false;
		
		foreach (TowerParameters tParam in currentLevelDataContainer.gameParams.AllTowers)
		{
			if (foundCurrentTower == true)
				return tParam;
			
			if (foundCurrentTower == false && tParam == currentLevelDataContainer.currentTowerParams)
				foundCurrentTower = true;
		}
		
		return null;
	}

	/// <summary>
	/// Check for the stars, and then the towers the player needs to unlock.
	/// </summary>
	private void UnlockTowerByStars(FrontendReportCard eolData, int districtIndex, int towerIndex, int eolScore)
	{
		// Star requirements are looked up with 1-based district and tower numbers, while unlock
		// and completion checks use 0-based indices. A requirement of 0 means the tower has no
		// star gate. A tower unlocks only when its previous tower is completed.
		CustomisationMapData customMapData = CustomisationMapData.GetPersistentInstance();

		int starCount = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();

		foreach( DistrictParameters districts in currentLevelDataContainer.gameParams.Districts )
		{
			foreach( TowerParameters towers in districts.TowerWithinDistrict )
			{
				int starRequirement = customMapData.GetStarRequirementForTower(districts.Index + 1, towers.TowerIndex + 1);

				if(starRequirement == 0) //Neglect 0, this is by default
					continue;

				if( starCount >= starRequirement && !SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(0,districts.Index, towers.TowerIndex,0))
				{
					int previousDistrict = -1, previousTower = -1;

					//Compare levels with the district and tower param.
					bool isFound = FindPreviousTower(districts.Index,towers.TowerIndex,out previousDistrict,out previousTower);

					if( previousTower != -1 && previousDistrict != -1 && isFound && 
						SingletonBehaviour<LevelProgressionData>.Instance.GetTowerCompleted(0, previousDistrict, previousTower) ) //Guarantee the tower is complete.
					{
						SingletonBehaviour<LevelProgressionData>.Instance.Unlock(0,districts.Index, towers.TowerIndex,0);
						
						eolData.isNewTowerUnlocked = true;
						eolData.whichDistrictUnlocked = districts.Index;
						eolData.whichTowerUnlocked = towers.TowerIndex;
						// This leaves only the tower loop. At most one tower per district unlocks
						// per call, and a later district's unlock overwrites the eolData fields.
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// A helper function to find the previous tower and district. Returns true if a previous configuration exists.
	/// </summary>
	private bool FindPreviousTower(int districtIndex, int towerIndex, out int previousDistrict, out int previousTower)
	{
		// Within a district the previous tower is towerIndex - 1, hidden or not. For a first tower
		// it is the last non-hidden tower of the previous district, so (2, 0) gives district 1's
		// last visible tower. Returns false for the first tower of district 0, or when the
		// previous district has only hidden towers.
		previousDistrict = districtIndex;
		previousTower = towerIndex - 1;

		if( previousTower == -1 )
		{
			previousDistrict--;

			if( previousDistrict != -1 )
			{
				DistrictParameters currentDistrict = currentLevelDataContainer.gameParams.Districts[previousDistrict];
				for( int previousTowerIndex = currentDistrict.TowerWithinDistrict.Length - 1; previousTowerIndex >= 0; previousTowerIndex-- )
				{
					if( !currentDistrict.TowerWithinDistrict[previousTowerIndex].IsHidden)
					{
						previousTower = previousTowerIndex;
						return true;
					}
				}
			}
		}
		else
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// A setter for the latest completed level.
	/// Ensures that no level can be unlocked unless it's completed.
	/// 
	/// Returns true if the latest completed level was advanced.
	/// </summary>
	public bool SetLatestCompletedLevelData(int districtIdx, int towerIdx, int floorIdx)
	{
        // These ifs set the latest completed level only if we just beat an area in a district
        // which had not been beaten before.
        if (districtIdx > LatestCompletedLevel.DistrictIndex)
        {
			LatestCompletedLevel.DistrictIndex = districtIdx;
			LatestCompletedLevel.TowerIndex = towerIdx;
			LatestCompletedLevel.FloorIndex = floorIdx;
			return true;
        }
        else if (districtIdx == LatestCompletedLevel.DistrictIndex)
        {
            if (towerIdx > LatestCompletedLevel.TowerIndex)
            {
				LatestCompletedLevel.TowerIndex = towerIdx;
				LatestCompletedLevel.FloorIndex = floorIdx;
				return true;
            }
            else if (towerIdx == LatestCompletedLevel.TowerIndex)
            {
                if (floorIdx > LatestCompletedLevel.FloorIndex)
                {
                    LatestCompletedLevel.FloorIndex = floorIdx;
                    return true;
                }
            }
        }

		// Reached when the given floor is not ahead of the latest completed one in district,
		// tower, floor order. From (1, 2, 3), (1, 3, 0) advances but (1, 2, 1) does not. Requires
		// LatestCompletedLevel to be non-null.
		return false;
	}

	/// <summary>
	/// A setter for the latest unlocked level.
	/// District index implies N System, Prime 1, Outland etc.
	/// Tower index implies Initiation, Weaponry, Distillery etc.
	/// Floor index implies the nth area inside the tower.
	/// 
	/// Example 1:
	/// A district contains three towers A, B, C.
	/// A player has completed A. Data never gets saved at A since it's the first tower.
	/// A player has completed B. Data gets saved at B.
	/// A player has not started C. There is no data at C. There is no need for a save.
	/// 
	/// Example 2:
	/// A player has started a district D, but hasn't completed the first tower.
	/// There is no need for a save.
	/// </summary>
	public void SetLatestLevelData(int districtIdx, int towerIdx, int floorIdx, bool isEndless)
	{
		// Overwrites unconditionally, unlike SetLatestCompletedLevelData.
		LatestLevel.DistrictIndex = districtIdx;
		LatestLevel.TowerIndex = towerIdx;
		LatestLevel.FloorIndex = floorIdx;
		LatestLevel.IsEndless = isEndless;
	}

	/// <summary>
	/// A setter for the immediate last completed level data.
	/// </summary>
	public void SetLastCompletedLevelData(int districtIdx, int towerIdx, int floorIdx)
	{
		LastCompletedLevel.DistrictIndex = districtIdx;
		LastCompletedLevel.TowerIndex = towerIdx;
		LastCompletedLevel.FloorIndex = floorIdx;
	}

	/// <summary>
	/// A setter for the last visited level data.
	/// Call it after we've initialized a level.
	/// Do not use before loading a new scene, the District etc will be null.
	/// </summary>
	public void SetLastVisitedLevelData(string sceneName, int floorIndex, bool isEndless)
	{
		// Endless always records (0, 0, 0). Otherwise sceneName must match a tower name once
		// spaces are ignored; an unknown name throws when its fields are read.
		if (isEndless)
		{
			LastTowerVisitedLevel.DistrictIndex = 0;
			LastTowerVisitedLevel.TowerIndex = 0;
			LastTowerVisitedLevel.FloorIndex = 0;
			LastTowerVisitedLevel.IsEndless = true;
		}
		else
		{
			TowerParameters towerparam = SingletonBehaviour<LevelManager>.Instance.FindTowerParameters(sceneName);
			DistrictParameters districtparam = SingletonBehaviour<LevelManager>.Instance.FindDistrictParameters(towerparam.TowerName);
	
			LastTowerVisitedLevel.DistrictIndex = districtparam.Index;
			LastTowerVisitedLevel.TowerIndex = towerparam.TowerIndex;
			LastTowerVisitedLevel.FloorIndex = floorIndex;
			LastTowerVisitedLevel.IsEndless = false;
		}
	}
	#endregion


	public bool GetDistrictDisplayName(out string districtName, int districtIndex)
	{
		if (districtIndex < currentLevelDataContainer.gameParams.Districts.Length)
		{
			districtName = currentLevelDataContainer.gameParams.Districts[districtIndex].DisplayName;
			return true;
		}
		else
		{
			districtName = string.Empty;
			return false;
		}
	}

	/// <summary>
	/// Simply returns the allowed time for the current tower that player is on
	/// </summary>
	/// <returns></returns>
	public int GetCurrentFloorTimeTotal()
	{
        // Uses the latest level's floor index, not currentFloorIdx. Requires a current district
        // and tower.
        return currentLevelDataContainer.currentDistrictParams.GetTimeToCompleteFloor(currentLevelDataContainer.currentTowerParams.TowerIndex, LatestLevel.FloorIndex, true);
	}
	
	public bool GetTowerDisplayName(out string towerName, int districtIndex, int towerIndex)
	{
		try
		{
			towerName = currentLevelDataContainer.gameParams.Districts[districtIndex].TowerWithinDistrict[towerIndex].TowerDisplayName;
			return true;
		}
		catch (IndexOutOfRangeException)
		{
			towerName = string.Empty;
			return false;
		}
	}

	public string GetCurrentFloorDisplayName()
	{
		// The floor is displayed 1-based, so index 0 shows as 1.
		return string.Format(Localization.instance.Get("FloorNumber"), (currentLevelDataContainer.currentFloorIdx + 1).ToString());
	}
	
	/// <summary>
	/// Convenience function to get the name of the Tower that the player is currently at.
	/// </summary>
	public string GetCurrentTowerDisplayName()
	{
        string towerName = string.Empty;

        if (currentLevelDataContainer.currentTowerParams != null)
		{
			GetTowerDisplayName(out towerName, currentLevelDataContainer.currentDistrictParams.Index, currentLevelDataContainer.currentTowerParams.TowerIndex);
		}

		return towerName;
	}
	
	#region Debug
	/// <summary>
	/// OnGUI calls to draw debugging information on screen.
	/// </summary>
	private void DrawDebug()
	{
		// Shown only in debug builds, and only while a tower is set.
		if (Debug.isDebugBuild)
		{
			float buttonWidth = Screen.width * 0.2f;
			float buttonHeight = Screen.height * 0.1f;
	
            if (currentLevelDataContainer.currentTowerParams != null)
			{
				if (GUI.Button(new Rect(Screen.width - buttonWidth * 1.0f, Screen.height * 0.05f, buttonWidth, buttonHeight), "Quit"))
				{
					SingletonBehaviour<LevelManager>.Instance.LevelFailed(false);
				}
						
				if (GUI.Button(new Rect(Screen.width - buttonWidth * 2.0f, Screen.height * 0.05f, buttonWidth, buttonHeight), "NextLevel"))
				{
					SingletonBehaviour<LevelManager>.Instance.LevelComplete();
				}

                if (GUI.Button(new Rect(Screen.width - buttonWidth * 3.0f, Screen.height * 0.05f, buttonWidth, buttonHeight), "NextLevelThreeStars"))
                {
                    // Adds 1000000 score before completing.
                    SingletonBehaviour<ScoreManager>.Instance.AddScore(1000000);
                    SingletonBehaviour<LevelManager>.Instance.LevelComplete();
                }
			}
		}
	}
	#endregion
}
