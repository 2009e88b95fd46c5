/*
 * Base for the intro and outro star panels. Init reads the level just played from LevelManager,
 * then loads that floor's rating cutoffs and completion data. The threshold getters return zero or
 * empty strings when no floor rating was found. Finish is the hook subclasses extend when the
 * panel closes.
 */
using System;
using UnityEngine;

public class HUDStarPanel : MonoBehaviour
{
	int district, tower, floor;
	protected LevelProgressionData.FloorCompletionData completionData;
	
	protected CustomisationMgr.FloorRatingData floorData;
	
	public void Init()
	{
		CurrentLevelData data = SingletonBehaviour<LevelManager>.Instance.justPlayedLevel;
		
		district = data.DistrictIndex;
		tower = data.TowerIndex;
		floor = data.FloorIndex;
		
		CustomisationMapData mData = CustomisationMapData.GetPersistentInstance();
		// Level indices are zero-based, but the map data is looked up one-based. For example,
		// district 0, tower 2, floor 4 becomes (1, 3, 5).
		CustomisationMapData.MapFloor mFloorData = mData.GetFloorData(district + 1, tower + 1, floor + 1);
		// If no map floor is found, floorData keeps its previous value, which is null on a fresh
		// panel.
		if(mFloorData != null)
		{
			floorData = mFloorData.floorData;
		}
		
		completionData = SingletonBehaviour<LevelProgressionData>.Instance.GetFloorCompletionData(0, district, tower, floor);
	}
	
	public virtual void Finish()
	{	
	}

        
    public float HighScoreThreshold
    {
        get {
            if(floorData == null)
            {
                return 0f;
            }

            return floorData.greatScoreCutoff;
        }
    }
	
	public string HighScoreString
	{
        get {
            if(floorData == null)
            {
                return string.Empty;
            }

            return string.Format("{0:n0}",  floorData.greatScoreCutoff);
        }
	}
	public float FastestTimeThreshold
	{
        get {
            if(floorData == null)
            {
                return 0f;
            }

            // The floor's total time minus the great-time cutoff. For example, 180 and 120 give
            // 60.
            return SingletonBehaviour<LevelManager>.Instance.GetCurrentFloorTimeTotal() - floorData.greatTimeCutoff;
        }
	}
	
	public string FastestTimeString
	{
        get {
            if(floorData == null)
            {
                return string.Empty;
            }

            // Only minutes and seconds are shown. For example, a 95-second cutoff shows "01:35".
            TimeSpan span = TimeSpan.FromSeconds(floorData.greatTimeCutoff);
            return string.Format("{0:00}:{1:00}",  span.Minutes, span.Seconds);
        }
	}
}
