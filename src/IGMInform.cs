/*
 * Action whose OK, Yes and No responses all do nothing.
 */
using UnityEngine;

public class IGMInform : IGMAction
{
	public IGMInform()
	{
	}

	public override void CompleteActionOKResponse()
	{
	}
	
	public override void CompleteActionYesResponse()
	{
	}
	
	public override void CompleteActionNoResponse()
	{
	}
}
