/*
 * Action that, on OK or Yes, calls the three AnalyticsSubmitter ID update methods and then loads
 * the latest level through the LevelManager singleton; No does nothing.
 */
using UnityEngine;

public class IGMStartGame : IGMAction
{
	public IGMStartGame()
	{
	}
	
	public override void CompleteActionOKResponse()
	{
        AnalyticsSubmitter.UpdateItemSwrveIDs();
        AnalyticsSubmitter.UpdatePerkSwrveIDs();
        AnalyticsSubmitter.UpdateDojoSwrveIDs();
		SingletonBehaviour<LevelManager>.Instance.LoadLatestLevel();
	}
	
	public override void CompleteActionYesResponse()
	{
		CompleteActionOKResponse();
	}
	
	public override void CompleteActionNoResponse()
	{
	}
}
