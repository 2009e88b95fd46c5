/*
 * Holds one district's towers and answers questions about them: whether a tower belongs, which is
 * the last visible one, how much is complete and how long a floor may take. Progress figures come
 * from LevelProgressionData.Instance, queried per tower with this district's Index. Floor time
 * limits start from each tower's TimeToComplete array and may then be replaced or scaled by A/B
 * test data from SwrveAnalyticsProvider.AbTestContainer.
 */
using UnityEngine;

public class DistrictParameters : ScriptableObject
{
    public string DistrictName;
    public int Index;
    public TowerParameters[] TowerWithinDistrict;

    public string DisplayName
    {
        get
        {
            // The localization key is the district name plus "Name", e.g. "Docks" gives
            // "DocksName".
            return Localization.instance.Get(DistrictName + "Name");
        }
    }

    /// <summary>
    /// Sanity check whether towerName exists within this district.
    /// </summary>
    /// <param name="towerName">Tower name to be check</param>
    /// <returns>True if towerName is valid</returns>
    public bool DoesTowerExist(string towerName)
    {
        foreach (TowerParameters tower in TowerWithinDistrict)
        {
            // Spaces are stripped from both names, so "Old Gate" matches "OldGate".
            if (towerName.Replace(" ", string.Empty) == tower.TowerName.Replace(" ", string.Empty))
            {
                return true;
            }
        }

        return false;
    }

    public bool DoesTowerExist(TowerParameters checkTower)
    {
        foreach (TowerParameters tower in TowerWithinDistrict)
        {
            if (tower == checkTower)
            {
                return true;
            }
        }

        return false;
    }


    public bool IsLastTower(int checkTowerIndex)
    {
        // Scans from the end for the first tower that is not hidden, e.g. with towers [A, B, C
        // hidden] only index 1 returns true. An empty or all-hidden district returns false.
        for (int i = TowerWithinDistrict.Length - 1; i >= 0; i--)
        {
            if (TowerWithinDistrict[i].IsHidden)
            {
                continue;
            }
            else
            {
                return i == checkTowerIndex;
            }
        }

        return false;
    }

    public float GetTotalFloorUnlockedPercentageWithinDistrict()
    {
        float totalFloorCount = 0.0f;
        float totalFloorUnlockedCount = 0.0f;
        foreach (TowerParameters tower in TowerWithinDistrict)
        {
            totalFloorCount += tower.TotalFloorCount;
            totalFloorUnlockedCount += LevelProgressionData.Instance.GetCompletedFloorCount(0, Index, tower.TowerIndex);
        }

        // Percentage over all towers; if their TotalFloorCount values sum to zero, the float
        // division yields NaN or infinity.
        return (totalFloorUnlockedCount / totalFloorCount) * 100.0f;
    }

    public float GetTotalFloorUnlockedPercentageWithinTower(int towerIndex)
    {
        foreach (TowerParameters tower in TowerWithinDistrict)
        {
            // Matches by each tower's TowerIndex field, not by array position; an index that
            // matches no tower returns 0.
            if (tower.TowerIndex != towerIndex)
            {
                continue;
            }

            float totalFloorUnlockedCount = LevelProgressionData.Instance.GetCompletedFloorCount(0, Index, tower.TowerIndex);
            return (totalFloorUnlockedCount / tower.TotalFloorCount) * 100.0f;
        }

        return 0.0f;
    }
    
    public int GetTotalStarCountForDistrict()
    {
        int starsOfSpire = 0;
        
        foreach (TowerParameters tower in TowerWithinDistrict)
        {
            starsOfSpire += LevelProgressionData.Instance.GetTowerStarCount(0, Index, tower.TowerIndex);
        }

        return starsOfSpire;
    }
    
    public int GetTimeToCompleteFloor(int towerIndex, int floorIndex, bool withAbTestDataApplied = true)
    {
        // Here towerIndex is the array position; a missing array or an index past the end returns
        // 9999.
        if (TowerWithinDistrict == null || towerIndex >= TowerWithinDistrict.Length || 
            TowerWithinDistrict[towerIndex].TimeToComplete == null || 
            floorIndex >= TowerWithinDistrict[towerIndex].TimeToComplete.Length)
        {
            return 9999;
        }

        int timeToComplete = TowerWithinDistrict[towerIndex].TimeToComplete[floorIndex];

        if (!withAbTestDataApplied)
        {
            return timeToComplete;
        }

        // The A/B lookup takes one-based numbers, so district 0, tower 2, floor 4 is queried as 1,
        // 3, 5. A value found there is returned as is, with no modifier applied.
        int? val = QueryAbTestTimeToComplete(Index + 1, towerIndex + 1, floorIndex + 1);
        if (val != null)
        {
            return val.Value;
        }

        // Otherwise the configured modifier, if any, scales the base time, e.g. 60 with modifier
        // 1.5 becomes 90.
        UpdateABTestItem(ref timeToComplete);

        return timeToComplete;
    }

    int? QueryAbTestTimeToComplete(int districtIndex, int towerIndex, int floorIndex)
    {
        var tab = SwrveAnalyticsProvider.AbTestContainer;
        if (tab == null) return null;
        
        return tab.GetFloorTimeLimit(districtIndex, towerIndex, floorIndex);
    }

    /// <summary>
    /// Apply ABTest data to the input time.
    /// </summary>
    /// <param name="timeToComplete">inout time to be applied on with </param>
    /// <returns>True if the abtest data have been applied.</returns>
    bool UpdateABTestItem(ref int timeToComplete)
    {
        if (SwrveAnalyticsProvider.AbTestContainer != null && SwrveAnalyticsProvider.AbTestContainer.FloorTimeLimitModifier != null)
        {
            double time = timeToComplete;
            time = (SwrveAnalyticsProvider.AbTestContainer.FloorTimeLimitModifier.Value * time);
            timeToComplete = (int)SwrveAnalyticsProvider.RoundIt(time);
            return true;
        }

        return false;
    }
}
