/*
 * Fills the score star in proportion to the running score against the current floor's great-score
 * cutoff, which Start reads from the persistent customisation data and shows as the label. Each
 * ScoreAdded event recomputes the fill, and OnDestroy unsubscribes while the ScoreManager still
 * exists.
 */
using UnityEngine;

public class HUDScoreStar : HUDStatStar
{	
	private float scoreThreshold;
	private float currentFill;
			
	void Start()
	{
		SingletonBehaviour<ScoreManager>.Instance.ScoreAdded += CalculateFill;
		
		CurrentLevelData currentLevel = SingletonBehaviour<LevelManager>.Instance.LatestLevel;
		CustomisationMapData customisationData = CustomisationMapData.GetPersistentInstance();
		
		if (customisationData != null)
		{
			var data = customisationData.GetFloorData(currentLevel.DistrictIndex + 1, currentLevel.TowerIndex + 1, currentLevel.FloorIndex + 1);
			if(data != null)
				scoreThreshold = data.floorData.greatScoreCutoff;
		}
		
		SetLabel(scoreThreshold.ToString());
		SetFill(0f);
	}
	
	private void CalculateFill(float newScore)
	{	
		// For example, a score of 1500 against a cutoff of 3000 gives a fill of 0.5.
		currentFill = newScore / scoreThreshold;
		
		SetFill(currentFill);
	}
	
	void OnDestroy()
	{
		if (SingletonBehaviour<ScoreManager>.Instance != null)
		{
			SingletonBehaviour<ScoreManager>.Instance.ScoreAdded -= CalculateFill;
		}
	}
}
