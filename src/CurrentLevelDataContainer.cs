using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What LevelManager knows about the level being played: the game's parameters (Resources
/// "GameParams"), the current district, tower, floor and section, the floor's flows and sides,
/// and the last floor visited in each tower.
/// </summary>
public class CurrentLevelDataContainer
{
	public GameParameters gameParams;
	public DistrictParameters currentDistrictParams;
	public TowerParameters currentTowerParams;
	public int currentFloorIdx;
	public int currentSectionIdx;
	public LevelParameters currentLevelParameters;
	public LevelType currentLevelType;
	public LevelData levelData = new LevelData();

	/// <summary>
	/// Keyed by district and tower index.
	/// </summary>
	private Dictionary<KeyValuePair<int, int>, int> lastVisitedFloors = new Dictionary<KeyValuePair<int, int>, int>();

	public CurrentLevelDataContainer()
	{
		gameParams = Resources.Load("GameParams") as GameParameters;
	}

	/// <summary>
	/// Makes the given floor the current level and the latest level, which is the latest floor
	/// unlocked. Null parameters clear the current level and leave the latest level as it was.
	/// </summary>
	public void SetLatestLevelData(DistrictParameters districtParams, TowerParameters towerParams, int floorIdx, HistoricalLevelDataContainer historicalLevelData)
	{
		currentDistrictParams = districtParams;
		currentTowerParams = towerParams;
		currentFloorIdx = floorIdx;
		currentSectionIdx = 0;

		if (districtParams != null && towerParams != null)
		{
			historicalLevelData.SetLatestLevel(districtParams.Index, towerParams.TowerIndex, floorIdx);
			SingletonBehaviour<LevelProgressionData>.Instance.Unlock(0, districtParams.Index, towerParams.TowerIndex, floorIdx);
		}
	}

	/// <summary>
	/// Endless: the tower's first floor becomes the current level. The latest level is the
	/// campaign's and is left as it was.
	/// </summary>
	public void SetLatestLevelData(DistrictParameters districtParams, TowerParameters towerParams, HistoricalLevelDataContainer historicalLevelData)
	{
		currentDistrictParams = districtParams;
		currentTowerParams = towerParams;
		currentFloorIdx = 0;
		currentSectionIdx = 0;
	}

	public DistrictParameters GetEndlessDistrict()
	{
		return gameParams.EndlessDistrict;
	}

	/// <summary>
	/// -1 when no floor of that tower has been visited.
	/// </summary>
	public int GetLastVisitedFloorForTower(int districtIndex, int towerIndex)
	{
		int floorIndex;
		if (lastVisitedFloors.TryGetValue(new KeyValuePair<int, int>(districtIndex, towerIndex), out floorIndex))
		{
			return floorIndex;
		}
		return -1;
	}

	public void SetLastVisitedFloorForTower(int districtIndex, int towerIndex, int floorIndex)
	{
		lastVisitedFloors[new KeyValuePair<int, int>(districtIndex, towerIndex)] = floorIndex;
	}
}
