/*
 * Describes one tower as ordered groups of floors, each group with a count, a size and
 * section-count settings. Floor indices are zero-based and run through the groups in order, so
 * lookups walk FloorData adding up NumberOfFloors until the running total passes the index. Also
 * holds per-floor time limits and a hidden flag read by DistrictParameters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FloorData
{
    public int NumberOfFloors;
    public FloorSize FloorSize;
    public FloorParameters FloorParam;

    public List<string> GeneratedFloorScenes = new List<string>();    
}

public class TowerParameters : ScriptableObject
{
    public string TowerName;
    public int TowerIndex;
    public bool IsHidden;
    public FloorData[] FloorData;
    public int[] TimeToComplete;

    public string TowerDisplayName
    {
        get
        {
            return Localization.instance.Get(TowerName + "Name");
        }
    }


    public int TotalFloorCount
    {
        get
        {
            int totalFloor = 0;
            foreach (FloorData floorData in FloorData)
            {
                totalFloor += floorData.NumberOfFloors;
            }

            return totalFloor;
        }
    }


    public int GetFloorSectionsCount(int floorIndex)
    {
        int floorCounterOffset = 0;
        foreach (FloorData floorData in FloorData)
        {
            floorCounterOffset += floorData.NumberOfFloors;
            // E.g. with groups of 3 Small then 2 Large floors, index 3 is not below 3 but is below
            // 5, so it falls in the Large group and returns LargeFloorSectionCount.
            if (floorCounterOffset > floorIndex)
            {
                switch (floorData.FloorSize)
                {
                    case FloorSize.Medium:
                        return floorData.FloorParam.MediumFloorSectionCount;
                    case FloorSize.Large:
                        return floorData.FloorParam.LargeFloorSectionCount;
                    case FloorSize.Small:
                    default:
                        return floorData.FloorParam.SmallFloorSectionCount;
                }
            }
        }

        // Unknown index?
        return 1;
    }

    public FloorSize GetFloorSize(int floorIndex)
    {
        int floorCounterOffset = 0;
        // Uses the same walk as GetFloorSectionsCount; indices past the last floor give Small.
        foreach (FloorData floorData in FloorData)
        {
            floorCounterOffset += floorData.NumberOfFloors;
            if (floorCounterOffset > floorIndex)
            {
                return floorData.FloorSize;
            }
        }

        // Unknown index?
        return FloorSize.Small;
    }
}
