/*
 * Shows the time star full while the level's elapsed time stays under the floor's great-time
 * cutoff and empty once it reaches it, labelling the star with that cutoff as mm:ss.
 */
using System;
using UnityEngine;

public class HUDTimeStar : HUDStatStar
{	
	private float timeThreshold;
				
	void Start()
	{
		CurrentLevelData currentLevel = SingletonBehaviour<LevelManager>.Instance.LatestLevel;
		CustomisationMapData customisationData = CustomisationMapData.GetPersistentInstance();
		
		if(customisationData != null)
		{
			var data = customisationData.GetFloorData(currentLevel.DistrictIndex + 1, currentLevel.TowerIndex + 1, currentLevel.FloorIndex + 1);
			if(data != null)
				timeThreshold = data.floorData.greatTimeCutoff;
		}
		
		TimeSpan timeThresholdTime = TimeSpan.FromSeconds(timeThreshold);
		SetLabel(string.Format("{0:00}:{1:00}", timeThresholdTime.Minutes, timeThresholdTime.Seconds));
		
		// Polls just under once a second, starting at once, instead of every frame.
		InvokeRepeating("RecalculateFill",0.0f, 0.95f);
	}
	
	private void RecalculateFill()
	{	
		float elapsedTime = SingletonBehaviour<LevelManager>.Instance.LevelTime.ElapsedFloatTime; 
		// An elapsed time equal to the cutoff already counts as missed.
		if (timeThreshold > elapsedTime)
		{
       		SetFill(1f);
		}
		else
		{
			SetFill(0f);
		}

	}
}
