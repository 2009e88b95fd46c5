/*
 * Runs endless mode: the timer starts without an expiry time, level sides start at fixed positions
 * and then follow tile removals reported by the EndlessBootstrapper, and the end of a run builds
 * an endless report card and updates personal and weekly wave records. didQuit is the only state
 * kept between calls: LevelExited sets it before calling LoadRewardScreen, and LevelFailed clears
 * it, so the report records Quit or Died. Loading finds the endless tower by name, checks the
 * floor range and saves progression and the last level played. Revive adds no time.
 */
using UnityEngine;
using System;

public class LevelPolicy_Endless : LevelPolicy
{
    /// <summary>
    /// Set by LevelExited and cleared by LevelFailed; LoadRewardScreen reads it to choose Quit or
    /// Died and to decide whether Custom bonus bags are dropped.
    /// </summary>
    private bool didQuit = false;

    public override void InitLevel(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData, LevelAnalytics levelAnalytics, LevelTimeComponent levelTimer)
    {
        //start timer
        levelTimer.StartTimer();

        //Set Level ID
        levelData.SetJustPlayedLevel(currentLevelData.currentDistrictParams.Index, currentLevelData.currentTowerParams.TowerIndex, currentLevelData.currentFloorIdx);
        // Flags the entry just recorded as an endless play.
        levelData.SetJustPlayedLevelIsEndless();

        //register tile remove event
        EndlessBootstrapper endlessBootstrapper = UnityEngine.Object.FindObjectOfType(typeof(EndlessBootstrapper)) as EndlessBootstrapper;
        // InitLevel needs an EndlessBootstrapper in the loaded scene; its tile removals reach
        // OnTileRemove, which moves the level sides.
        endlessBootstrapper.RegisterTileRemoveDelegate(OnTileRemove);
        
        //Reset analytics
        levelAnalytics.ResetTierOneLevelAnalytics();

        //Update our perk IDs
        AnalyticsSubmitter.UpdatePerkSwrveIDs();

        //Log endless mode start
        levelAnalytics.OnEndlessModeLevelStarted(levelData, currentLevelData);

        SingletonBehaviour<AICoordinator>.Instance.StartTutorialMonitor();
        
        // The enemy intro manager is optional; the trailing true is the only argument that differs
        // from the index-based policy's call.
        if (SingletonBehaviour<EnemyIntroManager>.Instance != null)
            SingletonBehaviour<EnemyIntroManager>.Instance.SetEnemyIntro(currentLevelData.currentDistrictParams.Index, currentLevelData.currentTowerParams.TowerIndex, currentLevelData.currentFloorIdx, true);

        CustomisationPlayer c = CustomisationPlayer.GetPersistentInstance();
        c.RegisterEndlessPlay();
    }

    public override void LevelFailed(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelDataContainer, LevelAnalytics levelAnalytics, LevelTimeComponent levelTimer, bool timeRanOut = false)
    {
        // Leaves didQuit false so the report that follows reads Died and keeps Custom bonus bags
        // in its totals.
        didQuit = false;
    }

    public override void LevelExited(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData, LevelTimeComponent levelTimer)
    {
        // Set before LoadRewardScreen so the report records Quit and Custom bonus bags are purged
        // before the totals are read.
        didQuit = true;
        FrontendMenuBridge menuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
        this.LoadRewardScreen(false, false, false, currentLevelData.currentDistrictParams.Index, currentLevelData.currentTowerParams.TowerIndex, 
            currentLevelData.currentFloorIdx, false, menuBridge, levelTimer);
    }

    public override bool IsLoadLevelByIndexPossible(string TowerName, int SubLevelIndex)
    {
        // Any tower name and floor index are accepted here; LoadLevelByIndex does the actual
        // checks.
        return true;
    }

    public override bool LoadLevelByIndex(string TowerName, int SubLevelIndex, CurrentLevelDataContainer currentLevelDataContainer, HistoricalLevelDataContainer historicalLevelDataContainer)
    {
        // Looks the name up among endless towers, not campaign towers.
        TowerParameters towerParams = LevelManager.Instance.FindEndlessTowerParameters(TowerName);

        //sets the floor index to an invalid. this should be set to a real value immediately after we exit this method!
        currentLevelDataContainer.currentFloorIdx = -1;

        // currentFloorIdx stays -1 on every false return.
        if (towerParams == null)
            return false;

        // Valid floors are 0 to TotalFloorCount - 1: with 5 floors, index 4 passes (5 > 5 is
        // false) and 5 fails.
        if (SubLevelIndex + 1 > towerParams.TotalFloorCount ||
            SubLevelIndex < 0)
            return false;

        // Uses the endless district from the game parameters; SubLevelIndex is only validated and
        // is not passed on.
        currentLevelDataContainer.SetLatestLevelData(currentLevelDataContainer.gameParams.EndlessDistrict, towerParams, historicalLevelDataContainer);

        SingletonBehaviour<SaveData>.Instance.SaveLevelProgression();
        SingletonBehaviour<SaveData>.Instance.SaveLastLevelPlayed();

        return true;
    }

    /// <summary>
    /// The endless timer was started without an expiry time, so revivedAdditionalTime is ignored.
    /// </summary>
    public override void ApplyRevive(LevelTimeComponent levelTime, float revivedAdditionalTime)
    {
        //Should just keep the current time going.
    }

    /// <summary>
    /// Sides start at fixed x positions -9 and 36, 45 units apart; OnTileRemove replaces them as
    /// tiles go.
    /// </summary>
    public override void SetupLevelSides(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelDataContainer)
    {
        //Hard-set the sides
        currentLevelDataContainer.levelData.LevelSides[0] = new Vector3(-9f, 0.0f, 0.0f);
        currentLevelDataContainer.levelData.LevelSides[1] = new Vector3(36f, 0.0f, 0.0f);

        //Set up the first few waves, on next section...
        SingletonBehaviour<LevelManager>.Instance.SetNextSection(true);
    }

    /// <summary>
    /// Delegate registered in InitLevel; forwards the outermost remaining tile positions as the new
    /// sides.
    /// </summary>
    public void OnTileRemove(float leftmostTile, float rightmostTile)
    {
        //push it to the level manager, who can handle it
        SingletonBehaviour<LevelManager>.Instance.SetLevelSides(leftmostTile, rightmostTile);
    }

    //This is where we determine if the player has beaten this mode, and report it/handle it accordingly. 
    //Usually it's called via a delegate, but it can be called if appropriate. 
    public override void LoadRewardScreen(bool success, bool distComplete, bool towerComplete, int districtIndex, int towerIndex, int floorIndex, bool outOfTime, FrontendMenuBridge menuBridge,
                                            LevelTimeComponent LevelTime)
    {
        //Get our kill count:
        SingletonBehaviour<LevelManager>.Instance.Analytics.SendCombatCounts();

        // Filled from ScoreManager and LevelManager, then handed to analytics and the menu bridge.
        FrontendEndlessReportCard report = new FrontendEndlessReportCard();

        //if quit, we purge the bonus bags
        if (didQuit)
        {
            // Only Custom bags are dropped on quit; Money bags still count toward the report.
            SingletonBehaviour<ScoreManager>.Instance.PurgeBonuses(PickupBonus.BonusType.Custom);
        }
        //assign pickups
        SingletonBehaviour<ScoreManager>.Instance.AssignItemPickups();

        // AssignItemPickups has run first, so these totals include this run's pickups.
        report.BonusBags = SingletonBehaviour<ScoreManager>.Instance.GetAssignedBonusItems();
        report.CashCollected = SingletonBehaviour<ScoreManager>.Instance.GetTotalCashCollected();
        // Counted after the optional purge, so a quit run's Custom bag count reflects it.
        report.BonusBagsCount = SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusTypeCount(PickupBonus.BonusType.Custom);
        report.CashBagsCount = SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusTypeCount(PickupBonus.BonusType.Money);

        //Get the wave number from the flow params
        report.WaveReached = SingletonBehaviour<LevelManager>.Instance.GetWaveNumberFromBinder();

        report.EnemiesKilled = SingletonBehaviour<LevelManager>.Instance.Analytics.EnemiesKilled;
        report.PerksUsed = EndlessPurchaseAnalyticsContainer.Instance.NumberOfPurchasesThisSession;

        if (didQuit)
        {
            report.Status = FrontendEndlessReportCard.EndlessStatus.Quit;
        }
        else
        {
            report.Status = FrontendEndlessReportCard.EndlessStatus.Died;
        }

        report.Collected = false;

        //Send Analytic Event of endless mode
        SingletonBehaviour<LevelManager>.Instance.Analytics.OnEndlessModeLevelFinished(report, didQuit);

		//clear the score bonus bags and reset
        SingletonBehaviour<ScoreManager>.Instance.PurgeBonuses(PickupBonus.BonusType.Custom);
        SingletonBehaviour<ScoreManager>.Instance.PurgeBonuses(PickupBonus.BonusType.Money);

        CustomisationPlayer customisation = CustomisationPlayer.GetPersistentInstance();

        // A strictly higher wave replaces the personal best, e.g. wave 12 over a stored 10, and is
        // posted through OpenGraphStreet when logged in to Facebook; an equal wave changes
        // nothing.
        if (customisation.EndlessHighestLevel < report.WaveReached)
        {
            customisation.EndlessHighestLevel = report.WaveReached;

            if (FacebookProxy.Instance.IsLoggedIn)
            {
                OpenGraphStreet factory = new OpenGraphStreet(report.WaveReached);
                factory.GetTo(false);
            }
        }

		// The weekly record is replaced when beaten or when IsWeeklyEndlessDataValid is false, in
		// which case even a lower wave is stored.
		if (customisation.WeeklyEndlessHighestWaveReached < report.WaveReached
            || !customisation.IsWeeklyEndlessDataValid())
		{
			customisation.RegisterWeeklyEndlessData(report.WaveReached,0,0);
		}

        // Temporary upgrades are resolved before the completion screen is requested.
        customisation.ResolveTemporaryUpgrades();
        menuBridge.RequestEndlessCompleteScreen(report);
    }
    
    public override string GetMainMenuName()
    {
        return "ArcadeMode";
    }
}
