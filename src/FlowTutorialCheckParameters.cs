/*
 * Configures a tutorial step that waits on an event check. The EventChecker object, edited inline
 * in the inspector, is passed to a LevelFlowTutorialCheck, which is returned with the caller's
 * completion callback attached.
 */
using System;

using UnityEngine;

public class FlowTutorialCheckParameters : FlowParameters
{
	#region parameters
	/////////////////////////////////////////////////////////////////////////
	// PARAMETERS
	/////////////////////////////////////////////////////////////////////////

	[EditInlineNew(new Type[] { typeof(TutorialEventCheck) })]
	[SerializeField] private ScriptableObject EventChecker;
	
	/////////////////////////////////////////////////////////////////////////
	#endregion

	#region interface
	/////////////////////////////////////////////////////////////////////////
	// PUBLIC INTERFACE
	/////////////////////////////////////////////////////////////////////////
	public override LevelFlow CreateFlow(Action CompletedDelegate)
	{
		// The object initializer assigns Completed right after the constructor runs.
		return new LevelFlowTutorialCheck(EventChecker) { Completed = CompletedDelegate };
	}
	#endregion
}
