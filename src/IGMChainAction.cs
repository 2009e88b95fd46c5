/*
 * Action whose OK or Yes response asks the IGM manager to trigger the chained action named by its
 * item reference; No does nothing.
 */
using UnityEngine;

public class IGMChainAction : IGMAction
{
	string mChainTarget;
	
	public IGMChainAction(string chainTarget)
	{
		mChainTarget = chainTarget;
	}

	public override void CompleteActionOKResponse()
	{
		IGMManager.GetFromInGameMessaging().TriggerChainAction(mChainTarget);
	}
	
	public override void CompleteActionYesResponse()
	{
        CompleteActionOKResponse();
	}
	
	public override void CompleteActionNoResponse()
	{
	}
}
