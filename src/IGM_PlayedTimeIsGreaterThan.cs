/*
 * Passes once the whole days since the first recorded play time reach dayThreshold.
 */
using UnityEngine;


public class IGM_PlayedTimeIsGreaterThan : IGMConditionEvent
{
	public int dayThreshold;


	public override bool Evaluate (GameObject owner)
	{
		var firstPlayTime = AnalyticsSubmitter.FirstPlayTime;
		var currentUtcTime = System.DateTime.UtcNow;
		var playedTime = currentUtcTime - firstPlayTime;
		// The cast truncates, so 2.9 days counts as 2.
		var playedInDays = (int)playedTime.TotalDays;

		return playedInDays >= dayThreshold;
	}
}
