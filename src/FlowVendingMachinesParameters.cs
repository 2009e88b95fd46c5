/*
 * Configures the vending-machine step: CreateFlow builds a LevelFlowVendingMachines from
 * DelayDuration and the HUD wave counter, then attaches the caller's completion callback.
 */
using System;

using UnityEngine;

public class FlowVendingMachinesParameters : FlowParameters
{
	#region parameters
	/////////////////////////////////////////////////////////////////////////
	// PARAMETERS()
	/////////////////////////////////////////////////////////////////////////
	public HUDNumber waveCounter;
	public float DelayDuration = 4f;
	/////////////////////////////////////////////////////////////////////////
	#endregion

	public override LevelFlow CreateFlow(Action CompletedDelegate)
	{
		LevelFlow result = new LevelFlowVendingMachines(DelayDuration, waveCounter);
		result.Completed = CompletedDelegate;
		return result;
	}
}
