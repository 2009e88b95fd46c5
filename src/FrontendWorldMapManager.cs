/*
 * Zooms the world map to a tower when the scene starts. For an endless latest level it uses the
 * endless tower. If no floor of the latest tower has been visited, it uses the tower from the
 * highest-numbered district whose next unlocked level is unlocked; otherwise it uses the latest
 * tower itself. Every lookup scans the scene with FindObjectsOfType, so towers and districts must
 * exist by Start.
 */
using UnityEngine;

[AddComponentMenu("Frontend/World Map Manager")]
public class FrontendWorldMapManager : MonoBehaviour
{
	private void Start()
	{
		ZoomInToLatestTower();
	}

	public FrontendMapTowerInfo GetLatestTowerByDistrict(FrontendMapDistrictInfo district)
	{
		// Only the tower index is used; the level index returned alongside it is discarded.
		SingletonBehaviour<LevelProgressionData>.Instance.GetNextUnlockedLevelForDistrict(district.districtParam.Index, out var towerIndex, out var levelIndex);
		return GetLatestTowerInfo(district.districtParam.Index, towerIndex);
	}

	private void ZoomInToLatestTower()
	{
		CurrentLevelData latestLevel = SingletonBehaviour<LevelManager>.Instance.LatestLevel;
		FrontendMapTowerInfo frontendMapTowerInfo = null;
		if (!latestLevel.IsEndless)
		{
			// -1 from GetLastVisitedFloorForTower means no floor of the latest tower has been
			// visited, so the search falls back to the next tower to complete.
			frontendMapTowerInfo = ((SingletonBehaviour<LevelManager>.Instance.GetLastVisitedFloorForTower(latestLevel.DistrictIndex, latestLevel.TowerIndex) == -1) ? GetNextToCompleteTowerInfo() : GetLatestTowerInfo(latestLevel.DistrictIndex, latestLevel.TowerIndex));
		}
		else
		{
			frontendMapTowerInfo = GetEndlessTowerInfo();
		}
		// No zoom happens when no matching tower is found.
		if (frontendMapTowerInfo != null)
		{
			frontendMapTowerInfo.ZoomToTower(latestLevel.IsEndless);
		}
	}

	private FrontendMapTowerInfo GetNextToCompleteTowerInfo()
	{
		// FindObjectsOfType gives no set order, so the best district is tracked by index instead
		// of by position.
		FrontendMapDistrictInfo[] districtInfos = FindObjectsOfType(typeof(FrontendMapDistrictInfo)) as FrontendMapDistrictInfo[];
		int bestDistrictIndex = -1;
		FrontendMapTowerInfo result = null;
		for (int i = 0; i < districtInfos.Length; i++)
		{
			FrontendMapDistrictInfo frontendMapDistrictInfo = districtInfos[i];
			// Districts not above the current best are skipped. With districts found in the order
			// 0, 2, 1 and district 2 qualifying, district 1 is never checked.
			if (frontendMapDistrictInfo.districtParam.Index <= bestDistrictIndex)
			{
				continue;
			}
			SingletonBehaviour<LevelProgressionData>.Instance.GetNextUnlockedLevelForDistrict(frontendMapDistrictInfo.districtParam.Index, out var towerIndex, out var levelIndex);
			FrontendMapTowerInfo latestTowerInfo = GetLatestTowerInfo(frontendMapDistrictInfo.districtParam.Index, towerIndex);
			// A district counts only when its tower exists and its next level passes the unlock
			// check.
			if (!(latestTowerInfo == null) && SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(0, frontendMapDistrictInfo.districtParam.Index, towerIndex, levelIndex))
			{
				result = latestTowerInfo;
				bestDistrictIndex = frontendMapDistrictInfo.districtParam.Index;
			}
		}
		return result;
	}

	private FrontendMapTowerInfo GetLatestTowerInfo(int districtIndex, int towerIndex)
	{
		// A negative tower index is treated as the first tower.
		if (towerIndex < 0)
		{
			towerIndex = 0;
		}
		FrontendMapTowerInfo[] towerInfos = FindObjectsOfType(typeof(FrontendMapTowerInfo)) as FrontendMapTowerInfo[];
		foreach (FrontendMapTowerInfo frontendMapTowerInfo in towerInfos)
		{
			// Only arcade towers match; the first match found is returned and null when none
			// matches.
			if (frontendMapTowerInfo.district.districtParam.Index == districtIndex && frontendMapTowerInfo.towerParameters.TowerIndex == towerIndex && frontendMapTowerInfo.levelType == LevelType.Arcade)
			{
				return frontendMapTowerInfo;
			}
		}
		return null;
	}

	private FrontendMapTowerInfo GetEndlessTowerInfo()
	{
		FrontendMapTowerInfo[] towerInfos = FindObjectsOfType(typeof(FrontendMapTowerInfo)) as FrontendMapTowerInfo[];
		foreach (FrontendMapTowerInfo frontendMapTowerInfo in towerInfos)
		{
			// Returns the first endless tower found, or null.
			if (frontendMapTowerInfo.levelType == LevelType.Endless)
			{
				return frontendMapTowerInfo;
			}
		}
		return null;
	}

	private void ZoomInToLatestDistrict()
	{
		CurrentLevelData latestLevel = SingletonBehaviour<LevelManager>.Instance.LatestLevel;
		FrontendMapDistrictInfo latestDistrictInfo = GetLatestDistrictInfo(latestLevel.DistrictIndex);
		if (latestDistrictInfo != null)
		{
			// Selects the district by calling its OnClick directly.
			latestDistrictInfo.OnClick();
		}
	}

	private FrontendMapDistrictInfo GetLatestDistrictInfo(int districtIndex)
	{
		// A negative district index returns null without searching.
		if (districtIndex < 0)
		{
			return null;
		}
		FrontendMapDistrictInfo[] districtInfos = FindObjectsOfType(typeof(FrontendMapDistrictInfo)) as FrontendMapDistrictInfo[];
		foreach (FrontendMapDistrictInfo frontendMapDistrictInfo in districtInfos)
		{
			// Districts without parameters are skipped rather than dereferenced.
			if (!(frontendMapDistrictInfo.districtParam == null) && frontendMapDistrictInfo.districtParam.Index == districtIndex)
			{
				return frontendMapDistrictInfo;
			}
		}
		return null;
	}
}
