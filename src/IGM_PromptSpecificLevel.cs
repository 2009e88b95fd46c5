/*
 * Refreshes analytics IDs, then loads a level from 1-based district, tower and floor numbers. For
 * example, district 2, tower 1, floor 3 becomes LoadLevel(1, 0, 2).
 */
using UnityEngine;

public class IGM_PromptSpecificLevel : IGMActionEvent
{
	public int district;
	public int tower;
	public int floor;

	public IGM_PromptSpecificLevel()
	{}

	public override bool Execute()
	{
		AnalyticsSubmitter.UpdateItemSwrveIDs();
		AnalyticsSubmitter.UpdatePerkSwrveIDs();
        AnalyticsSubmitter.UpdateDojoSwrveIDs();
		
		SingletonBehaviour<LevelManager>.Instance.LoadLevel(district - 1, tower - 1, floor - 1, false);
		return true;
	}
}
