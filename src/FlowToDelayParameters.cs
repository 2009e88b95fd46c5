/*
 * Configures a timed pause in the level sequence: CreateFlow builds a LevelFlowDelay from the
 * inspector-set DelayDuration and attaches the caller's completion callback to it.
 */
using System;

using UnityEngine;

public class FlowToDelayParameters : FlowParameters
{
	#region parameters
	/////////////////////////////////////////////////////////////////////////
	// PARAMETERS
	/////////////////////////////////////////////////////////////////////////
	public float DelayDuration = 4f;
	/////////////////////////////////////////////////////////////////////////
	#endregion

	public override LevelFlow CreateFlow(Action CompletedDelegate)
	{
		LevelFlow result = new LevelFlowDelay(DelayDuration);
		result.Completed = CompletedDelegate;
		return result;
	}
}
