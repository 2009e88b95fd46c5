/*
 * Keeps several level records (district, tower, floor) side by side: the level just played, the
 * latest level, the latest and last completed levels, and the last tower visited. Each Set method
 * replaces a record with a new CurrentLevelData. The IsEndless setters flag the record currently
 * held, so they must come after the matching Set call.
 */
using UnityEngine;


public class HistoricalLevelDataContainer
{
	/// <summary>
	/// All five records start as default CurrentLevelData objects, so none of them is null before a
	/// Set call.
	/// </summary>
	public HistoricalLevelDataContainer()
	{
		justPlayedLevel = new CurrentLevelData();
		LatestLevel = new CurrentLevelData();
		LatestCompletedLevel = new CurrentLevelData();
		LastCompletedLevel = new CurrentLevelData();
		LastTowerVisitedLevel = new CurrentLevelData();
	}

	public CurrentLevelData justPlayedLevel { get; private set; }
	public CurrentLevelData LatestLevel { get; private set; }
	public CurrentLevelData LatestCompletedLevel { get; private set; }
	public CurrentLevelData LastCompletedLevel { get; private set; }
	public CurrentLevelData LastTowerVisitedLevel { get; private set; }

	public void SetJustPlayedLevel(int district, int tower, int floor)
	{
		justPlayedLevel = new CurrentLevelData(district, tower, floor);
	}

	public void SetJustPlayedLevelIsEndless()
	{
		justPlayedLevel.IsEndless = true;
	}

	public void ResetJustPlayedLevel()
	{
		justPlayedLevel = new CurrentLevelData();
	}

	public void SetLatestLevel(int district, int tower, int floor)
	{
		LatestLevel = new CurrentLevelData(district, tower, floor);
	}
	
	public void SetLatestLevelIsEndless()
	{
		LatestLevel.IsEndless = true;
	}

	public void ResetLatestLevel()
	{
		LatestLevel = new CurrentLevelData();
	}

	public void SetLatestCompletedLevel(int district, int tower, int floor)
	{
		LatestCompletedLevel = new CurrentLevelData(district, tower, floor);
	}

	public void SetLastCompletedLevel(int district, int tower, int floor)
	{
		LastCompletedLevel = new CurrentLevelData(district, tower, floor);
	}
}
