/*
 * Configures a timed tutorial pause: CreateFlow wraps DelayDuration in a LevelFlowTutorialDelay
 * and attaches the caller's completion callback, so the next step runs when the delay ends.
 */
using System;

using UnityEngine;

public class FlowToTutorialDelayParameters : FlowParameters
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
		LevelFlow result = new LevelFlowTutorialDelay(DelayDuration);
		result.Completed = CompletedDelegate;
		return result;
	}
}
