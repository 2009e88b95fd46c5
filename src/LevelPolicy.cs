/// <summary>
/// Game-mode strategy for running a level: the endless and index-based subclasses differ in how
/// they start the timer, load a floor by tower name and index, place the level sides, handle
/// revives, and build the end-of-level report. Callers pass in the shared data containers,
/// analytics and timer on each call instead of the policy holding them. LoadLevelByIndex returns
/// false when the floor cannot be loaded, and IsLoadLevelByIndexPossible answers the same question
/// ahead of time. GetMainMenuName gives the menu name for the mode.
/// </summary>
public abstract class LevelPolicy
{
    public abstract void InitLevel(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData, LevelAnalytics levelAnalytics, LevelTimeComponent levelTimer);
    public abstract void LevelFailed(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelDataContainer, LevelAnalytics levelAnalytics, LevelTimeComponent levelTimer, bool timeRanOut = false);
    public abstract void LevelExited(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData, LevelTimeComponent levelTimer);
    public abstract bool IsLoadLevelByIndexPossible(string TowerName, int SubLevelIndex);
    public abstract bool LoadLevelByIndex(string TowerName, int SubLevelIndex, CurrentLevelDataContainer currentLevelDataContainer, HistoricalLevelDataContainer historicalLevelDataContainer);
    public abstract void SetupLevelSides(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData);
    public abstract void ApplyRevive(LevelTimeComponent levelTime, float revivedAdditionalTime);
    public abstract void LoadRewardScreen(bool success, bool distComplete, bool towerComplete, int districtIndex, int towerIndex, int floorIndex, bool outOfTime, FrontendMenuBridge menuBridge, LevelTimeComponent LevelTime);

    public abstract string GetMainMenuName();
}
