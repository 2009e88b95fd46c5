/*
 * Runs campaign floors addressed by district, tower and floor index: a countdown from the
 * district's per-floor time limit, level sides taken from the scene's two player start points, and
 * unlock checks against LevelProgressionData before a floor loads. On start it submits
 * floor-entered and tattoo-perk analytics; on failure or exit it records the current floor as
 * latest and last visited. LoadRewardScreen builds the report card, computes stars, picks the
 * success, timeout or failure screen, writes the floor's completion record, works out unlocks and
 * saves progression. Revive extends the countdown through LevelTimeComponent.TimeUp.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelPolicy_IndexBased : LevelPolicy
{
    public override void InitLevel(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData, LevelAnalytics levelAnalytics, LevelTimeComponent levelTimer)
    {
        //Set Level ID
        levelData.SetJustPlayedLevel(currentLevelData.currentDistrictParams.Index, currentLevelData.currentTowerParams.TowerIndex, currentLevelData.currentFloorIdx);

        //Start the level info.
        if (SingletonBehaviour<EnemyIntroManager>.Instance != null)
            SingletonBehaviour<EnemyIntroManager>.Instance.SetEnemyIntro(currentLevelData.currentDistrictParams.Index, currentLevelData.currentTowerParams.TowerIndex, currentLevelData.currentFloorIdx, false);

        //Start the countdown
        levelTimer.StartTimer(currentLevelData.currentDistrictParams.GetTimeToCompleteFloor(currentLevelData.currentTowerParams.TowerIndex, currentLevelData.currentFloorIdx, true));

        //Let the analytics start the timer.
        levelAnalytics.ResetTierOneLevelAnalytics();

        //Start DYK Timer
        SingletonBehaviour<AICoordinator>.Instance.StartTutorialMonitor();

        // Used only for the PlayerLevel attribute below.
        CustomisationPlayer players = CustomisationPlayer.GetPersistentInstance();

        AnalyticsSubmitter.Instance.SubmitPlaytimeStart();
        // Incremented on every index-based level start.
        AnalyticsSubmitter.NumTutorialLevelsStarted++;

        // Indices are zero-based in the containers and sent one-based: district 0, tower 2 becomes
        // postfix (1, 3), and floor 0 is sent as 1; campaign progress is shifted the same way.
        AnalyticsSubmitter.Instance.Submit(
            new FloorEnteredAnalyticsEvent(
                new AnalyticsEventNames.FloorPostfix(
                    currentLevelData.currentDistrictParams.Index + 1,
                    currentLevelData.currentTowerParams.TowerIndex + 1).TextValue,
                new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                new AnalyticsAttributes.FloorNumber(currentLevelData.currentFloorIdx + 1),
                new AnalyticsAttributes.CampaignProgress(
                    levelData.LatestCompletedLevel.DistrictIndex + 1,
                    levelData.LatestCompletedLevel.TowerIndex + 1,
                    levelData.LatestCompletedLevel.FloorIndex + 1),
                new AnalyticsAttributes.PlayerDefensePower(AnalyticsSubmitter.DefensePowerSwrveID),
                new AnalyticsAttributes.PlayerAttackPower(AnalyticsSubmitter.AttackPowerSwrveID),
                new AnalyticsAttributes.PlayerLevel(players.GetCurrentLevel())));

        {
            // TattooPerksUsed
            AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
            // Each perk slot defaults to an empty ID, zero time and not-applicable, so slots
            // without a perk still send all three attributes.
            CustomisationPlayer customisation = CustomisationPlayer.GetPersistentInstance();
            List<string> equippedTattooIDs = AnalyticsSubmitter.EquippedTattooSwrveIDs;
            // A null tattoo ID list is sent as an empty array.
            int equippedTattooIDsCount = (equippedTattooIDs != null) ? equippedTattooIDs.Count : 0;
            string[] equippedTattooIDArray = new string[equippedTattooIDsCount];
            for (int idx = 0; equippedTattooIDsCount>idx; ++idx)
                equippedTattooIDArray[idx] = equippedTattooIDs[idx];

            // Tattoo slots 0, 1 and 2 map to attribute positions 1, 2 and 3.
            TimeBasedUpgrade perk = customisation.GetUpgradeOnEquippedTattooAtIndex(0);
            AnalyticsAttributes.TattooPerkItem perkItem = new AnalyticsAttributes.TattooPerkItem(string.Empty, 1);
            AnalyticsAttributes.TattooPerkTimeRemaining perkTime = new AnalyticsAttributes.TattooPerkTimeRemaining(TimeSpan.FromMinutes(0), 1);
            AnalyticsAttributes.PerkAppliesToGameMode perkMode = new AnalyticsAttributes.PerkAppliesToGameMode(false, 1);
            if (null != perk)
            {
                perkItem = new AnalyticsAttributes.TattooPerkItem(perk.upgrade.uniqueID, 1);
                // Time left is expireTime minus UTC now; an expired perk reports zero instead of a
                // negative span.
                TimeSpan perkRemaining = perk.expireTime - System.DateTime.UtcNow;
                if (perkRemaining.TotalMilliseconds < 0)
                    perkRemaining = TimeSpan.FromMinutes(0);

                perkTime = new AnalyticsAttributes.TattooPerkTimeRemaining(perkRemaining, 1);
                // The perk counts for this mode when it is available in Tower or Both.
                perkMode = new AnalyticsAttributes.PerkAppliesToGameMode((perk.upgrade.ModeAvailable == CustomisationPlayer.UpgradeBase.Mode.Tower) || (perk.upgrade.ModeAvailable == CustomisationPlayer.UpgradeBase.Mode.Both), 1);
            }

            // Same defaults and clamping as slot 0, for attribute position 2.
            TimeBasedUpgrade perk2 = customisation.GetUpgradeOnEquippedTattooAtIndex(1);
            AnalyticsAttributes.TattooPerkItem perkItem2 = new AnalyticsAttributes.TattooPerkItem(string.Empty, 2);
            AnalyticsAttributes.TattooPerkTimeRemaining perkTime2 = new AnalyticsAttributes.TattooPerkTimeRemaining(TimeSpan.FromMinutes(0), 2);
            AnalyticsAttributes.PerkAppliesToGameMode perkMode2 = new AnalyticsAttributes.PerkAppliesToGameMode(false, 2);
            if (null != perk2)
            {
                perkItem2 = new AnalyticsAttributes.TattooPerkItem(perk2.upgrade.uniqueID, 2);
                TimeSpan perkRemaining = perk2.expireTime - System.DateTime.UtcNow;
                if (perkRemaining.TotalMilliseconds < 0)
                    perkRemaining = TimeSpan.FromMinutes(0);

                perkTime2 = new AnalyticsAttributes.TattooPerkTimeRemaining(perkRemaining, 2);
                perkMode2 = new AnalyticsAttributes.PerkAppliesToGameMode((perk2.upgrade.ModeAvailable == CustomisationPlayer.UpgradeBase.Mode.Tower) || (perk2.upgrade.ModeAvailable == CustomisationPlayer.UpgradeBase.Mode.Both), 2);
            }

            // Same again for slot 2, attribute position 3.
            TimeBasedUpgrade perk3 = customisation.GetUpgradeOnEquippedTattooAtIndex(2);
            AnalyticsAttributes.TattooPerkItem perkItem3 = new AnalyticsAttributes.TattooPerkItem(string.Empty, 3);
            AnalyticsAttributes.TattooPerkTimeRemaining perkTime3 = new AnalyticsAttributes.TattooPerkTimeRemaining(TimeSpan.FromMinutes(0), 3);
            AnalyticsAttributes.PerkAppliesToGameMode perkMode3 = new AnalyticsAttributes.PerkAppliesToGameMode(false, 3);
            if (null != perk3)
            {
                perkItem3 = new AnalyticsAttributes.TattooPerkItem(perk3.upgrade.uniqueID, 3);
                TimeSpan perkRemaining = perk3.expireTime - System.DateTime.UtcNow;
                if (perkRemaining.TotalMilliseconds < 0)
                    perkRemaining = TimeSpan.FromMinutes(0);

                perkTime3 = new AnalyticsAttributes.TattooPerkTimeRemaining(perkRemaining, 3);
                perkMode3 = new AnalyticsAttributes.PerkAppliesToGameMode((perk3.upgrade.ModeAvailable == CustomisationPlayer.UpgradeBase.Mode.Tower) || (perk3.upgrade.ModeAvailable == CustomisationPlayer.UpgradeBase.Mode.Both), 3);
            }

            // GameMode Tower marks these perk attributes as index-based play.
            AnalyticsSubmitter.Instance.Submit(
                new TattooPerksUsedAnalyticsEvent(
                    sessionID,
                    new AnalyticsAttributes.GameMode(AnalyticsAttributes.GameMode.Mode.Tower),
                    new AnalyticsAttributes.PlayerTattooEquipped(equippedTattooIDArray),
                    new AnalyticsAttributes.TattooPerkSlotsRemaining(customisation.GetRemainingSlotsOnEquippedTattoo()),
                    perkItem, perkTime, perkMode,
                    perkItem2, perkTime2, perkMode2,
                    perkItem3, perkTime3, perkMode3)
                    );
        }
    }

    public override void LevelFailed(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelDataContainer, LevelAnalytics levelAnalytics, LevelTimeComponent levelTimer, bool timeRanOut = false)
    {
        //Save the information that we should save, always, when we quit a level!
        currentLevelDataContainer.SetLatestLevelData(currentLevelDataContainer.currentDistrictParams, currentLevelDataContainer.currentTowerParams, currentLevelDataContainer.currentFloorIdx, levelData);
        // Latest level data is set first, then the tower's last visited floor, both from the
        // current indices.
        currentLevelDataContainer.SetLastVisitedFloorForTower(currentLevelDataContainer.currentDistrictParams.Index, currentLevelDataContainer.currentTowerParams.TowerIndex, currentLevelDataContainer.currentFloorIdx);

        //Analytics
        int districtIndex = currentLevelDataContainer.currentDistrictParams.Index;
        int towerIndex = currentLevelDataContainer.currentTowerParams.TowerIndex;

        // timeRanOut is passed through to analytics unchanged.
        levelAnalytics.OnIndexBasedLevelFailed(levelData, currentLevelDataContainer, timeRanOut);
    }

    public override void LevelExited(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData, LevelTimeComponent levelTimer)
    {
        //Save the information that we should save, always, when we quit a level!
        currentLevelData.SetLatestLevelData(currentLevelData.currentDistrictParams, currentLevelData.currentTowerParams, currentLevelData.currentFloorIdx, levelData);
        // Same saving as LevelFailed, with no analytics.
        currentLevelData.SetLastVisitedFloorForTower(currentLevelData.currentDistrictParams.Index, currentLevelData.currentTowerParams.TowerIndex, currentLevelData.currentFloorIdx);

        //Resolve temporary upgrades.
        CustomisationPlayer players = CustomisationPlayer.GetPersistentInstance();
        // Temporary upgrades are resolved on exit.
        players.ResolveTemporaryUpgrades();
    }

    /// <summary>
    /// Read-only counterpart of LoadLevelByIndex: the same checks plus an empty-name check, without
    /// touching the containers or saving.
    /// </summary>
    public override bool IsLoadLevelByIndexPossible(string TowerName, int SubLevelIndex)
    {
        if (string.IsNullOrEmpty(TowerName))
            return false;
        if (SubLevelIndex < 0)
            return false;

        TowerParameters towerParams = LevelManager.Instance.FindTowerParameters(TowerName);

        if (towerParams == null)
            return false;
        // Valid floors are 0 to TotalFloorCount - 1; with 3 floors, index 2 passes and 3 fails.
        if (SubLevelIndex + 1 > towerParams.TotalFloorCount ||
            SubLevelIndex < 0)
            return false;

        // The district is found from the tower's own name.
        DistrictParameters districtParams = LevelManager.Instance.FindDistrictParameters(towerParams.TowerName);

        // Locked floors cannot be loaded; the leading 0 matches the one passed to every
        // LevelProgressionData call in this file.
        if (!SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(0, districtParams.Index, towerParams.TowerIndex, SubLevelIndex))
            return false;

        return true;
    }

    /// <summary>
    /// Unlike IsLoadLevelByIndexPossible, this does not check for an empty tower name.
    /// </summary>
    public override bool LoadLevelByIndex(string TowerName, int SubLevelIndex, CurrentLevelDataContainer currentLevelDataContainer, HistoricalLevelDataContainer historicalLevelDataContainer)
    {
        TowerParameters towerParams = LevelManager.Instance.FindTowerParameters(TowerName);

        //sets the floor index to an invalid. this should be set to a real value immediately after we exit this method!
        currentLevelDataContainer.currentFloorIdx = -1;

        // currentFloorIdx stays -1 on any early false return.
        if (towerParams == null)
            return false;
        if (SubLevelIndex + 1 > towerParams.TotalFloorCount ||
            SubLevelIndex < 0)
            return false;

        DistrictParameters districtParams = LevelManager.Instance.FindDistrictParameters(towerParams.TowerName);

        if (!SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(0, districtParams.Index, towerParams.TowerIndex, SubLevelIndex))
            return false;

        // Passes SubLevelIndex, so this call is what can replace the -1 floor index.
        currentLevelDataContainer.SetLatestLevelData(districtParams, towerParams, SubLevelIndex, historicalLevelDataContainer);

        SingletonBehaviour<SaveData>.Instance.SaveLevelProgression();

        // Returns false if the floor index is still negative, even though progression has already
        // been saved.
        if(currentLevelDataContainer.currentFloorIdx < 0)
        {
            return false;
        }
        return true;
    }

    public override void ApplyRevive(LevelTimeComponent levelTime, float revivedAdditionalTime)
    {
        // Extends the countdown's expiry by revivedAdditionalTime.
        levelTime.TimeUp(revivedAdditionalTime);
    }

    public override void SetupLevelSides(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelDataContainer)
    {
        //Needs to grab the possible player start for the sides.
        PossiblePlayerStart[] possibleStarts = UnityEngine.Object.FindObjectsOfType(typeof(PossiblePlayerStart)) as PossiblePlayerStart[];

        if (possibleStarts != null && possibleStarts.Length == 2)
        {
            //Arrange the spawn points left to right
            if (possibleStarts[0].transform.position.x < possibleStarts[1].transform.position.x)
            {
                // LevelSides[0] takes the start with the smaller x: starts at x 5 and x -3 give
                // [0] = the -3 start; equal x takes the else branch.
                currentLevelDataContainer.levelData.LevelSides[0] = possibleStarts[0].transform.position;
                currentLevelDataContainer.levelData.LevelSides[1] = possibleStarts[1].transform.position;
            }
            else
            {
                currentLevelDataContainer.levelData.LevelSides[0] = possibleStarts[1].transform.position;
                currentLevelDataContainer.levelData.LevelSides[1] = possibleStarts[0].transform.position;
            }
            // SetNextSection runs only after both sides are set.
            SingletonBehaviour<LevelManager>.Instance.SetNextSection(true);
        }
    }

    //This is where we determine if the player has beaten this mode, and report it/handle it accordingly. 
    //Usually it's called via a delegate, but it can be called if appropriate. 
    public override void LoadRewardScreen(bool success, bool distComplete, bool towerComplete, int districtIndex, int towerIndex, int floorIndex, bool outOfTime, FrontendMenuBridge menuBridge,
                                            LevelTimeComponent LevelTime)
    {
        // The floor's previous record, read before it is overwritten below so new bests can be
        // detected.
        LevelProgressionData.FloorCompletionData completionData = SingletonBehaviour<LevelProgressionData>.Instance.GetFloorCompletionData(0, districtIndex, towerIndex, floorIndex);

        // isReplayPlay comes from the previous record's BonusClaimed flag.
        bool isTutorial = completionData.BonusClaimed;

        // Indices become one-based for display, and the score is floored to an int.
        FrontendReportCard report = new FrontendReportCard()
        {
            result = (success ? FrontendReportCard.Result.Success : FrontendReportCard.Result.Failure),
            levelTime = System.TimeSpan.FromSeconds(LevelTime.ElapsedTime),
            district = districtIndex + 1,
            tower = towerIndex+1,
            floor = floorIndex+1, 
            score = Mathf.FloorToInt(SingletonBehaviour<ScoreManager>.Instance.CurrentScore),
            isTowerComplete = towerComplete,
            isDistrictComplete = distComplete, 
            isOutOfTime = outOfTime,
            isReplayPlay = isTutorial
        };

        // Stars use score, elapsed milliseconds and whether the player went unhit; ElapsedTime is
        // whole seconds, so 73.9 s is passed as 73000 ms.
        report.starCount = FrontendUtils.CalculateStarCount(districtIndex, towerIndex, floorIndex, report.score, (long)report.levelTime.TotalMilliseconds,
                                                            !SingletonBehaviour<LevelManager>.Instance.WasPlayerHitThisLevel);
        report.scoreStarCount = FrontendUtils.CalculateScoreStarCount(districtIndex, towerIndex, floorIndex, report.score);

        // Success takes priority over outOfTime; the screen is requested before the new-best flags
        // below are filled in on the same report object.
        if (success)
            menuBridge.RequestRewardScreen(report);
        else if (outOfTime)
            menuBridge.RequestFailureTimeoutScreen(report);
        else
            menuBridge.RequestFailureScreen(report);

        // On failure this record is saved exactly as constructed.
        LevelProgressionData.FloorCompletionData newCompletionData = new LevelProgressionData.FloorCompletionData(long.MaxValue, 0, false, false, 0);

        if (success)
        {
            // Elapsed seconds become milliseconds, e.g. 73 s becomes 73000.
            newCompletionData.FastestTime = (long)System.TimeSpan.FromSeconds(LevelTime.ElapsedTime).TotalMilliseconds;
            newCompletionData.HighScore = Mathf.FloorToInt(SingletonBehaviour<ScoreManager>.Instance.CurrentScore);
            newCompletionData.BonusClaimed = false;
            newCompletionData.NumStars = report.starCount;
            // Only a strictly higher score or a strictly lower time counts as new; a tie does not.
            report.isNewHighScore = newCompletionData.HighScore > completionData.HighScore;
            report.isNewFastestTime = newCompletionData.FastestTime < completionData.FastestTime;
            report.isFirstThreeStar = CheckNewThreeStar(districtIndex,towerIndex,floorIndex,newCompletionData,completionData);
            // The historic best shows the new value only when it beat the old one.
            report.historicBestScore = report.isNewHighScore ? newCompletionData.HighScore : completionData.HighScore;
            report.historicBestLevelTime = System.TimeSpan.FromMilliseconds((report.isNewFastestTime ? newCompletionData.FastestTime : completionData.FastestTime));

            // BonusClaimed is carried over from the previous record, replacing the false set
            // above.
            newCompletionData.BonusClaimed = completionData.BonusClaimed;
            newCompletionData.PerfectRun = !SingletonBehaviour<LevelManager>.Instance.WasPlayerHitThisLevel;
        }
        else
        {
            report.isNewHighScore = false;
            report.isNewFastestTime = false;
        }

        //Save high score, best times
        SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, districtIndex, towerIndex, floorIndex, newCompletionData);

        //Handle locking and unlocking here:
        int dummyFloorIndex = 0;
        // For a completed district the next district is queried; a tower index other than -1 means
        // it has an unlocked tower.
        if (report.isDistrictComplete)
        {
            SingletonBehaviour<LevelProgressionData>.Instance.GetNextUnlockedLevelForDistrict(districtIndex + 1,
                out report.whichTowerUnlocked, out dummyFloorIndex);
            report.whichDistrictUnlocked = districtIndex + 1;
            if (report.whichTowerUnlocked != -1)
            {//if we've unlocked a district
                report.isNewDistrictUnlocked = true;
            }
        }
        else
        {
            SingletonBehaviour<LevelProgressionData>.Instance.GetNextUnlockedLevelForDistrict(districtIndex, 
                out report.whichTowerUnlocked, out dummyFloorIndex);
            report.whichDistrictUnlocked = districtIndex;
        }
        // Set whenever the query found a tower, so for a completed district it is set together
        // with isNewDistrictUnlocked.
        if (report.whichTowerUnlocked != -1)
        {
            report.isNewTowerUnlocked = true;
        }

        // Saved after the completion record and unlock information have been updated.
        SingletonBehaviour<SaveData>.Instance.SaveLevelProgression();
        SingletonBehaviour<SaveData>.Instance.SaveLastLevelPlayed();

        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        bool alreadyCompletedTwentyMinutes = player.HasCompletedFirstTwentyMinutes;
        bool currentPlayCompletedTwentyMinutes = SingletonBehaviour<LevelProgressionData>.Instance.IsFirstTwentyMinutesCompleted();

        // The twenty-minute flag is only set to true, the first time progression reports it.
        if (currentPlayCompletedTwentyMinutes && !alreadyCompletedTwentyMinutes)
        {
            player.SetHasCompletedFirstTwentyMinutes(true);
        }
        

        // The outro panel receives the report after all of its fields are filled.
        IPanelContainer starPanelContainer = HUDServiceLocator.GetStarPanelContainer();
        starPanelContainer.FireOutroPanel(report);
    }

    private bool CheckNewThreeStar(int districtIndex, int towerIndex, int floorIndex, LevelProgressionData.FloorCompletionData completionData, LevelProgressionData.FloorCompletionData oldCompletionData)
    {
        CustomisationMapData mapData = CustomisationMapData.GetPersistentInstance();
        CustomisationMapData.MapFloor floor = mapData.GetFloorData(districtIndex + 1, towerIndex + 1, floorIndex + 1);
        int oldStars = oldCompletionData.NumStars;
        int newStars = completionData.NumStars;
        // True only when three or more stars are reached for the first time: old 2 and new 3 gives
        // true, old 3 and new 3 gives false.
        if (newStars >= 3 && newStars > oldStars)
        {
            return true;
        }
        return false;
    }
    public override string GetMainMenuName()
    {
        return "MainMenu";
    }
}
