/*
 * Sets up the step that moves play on to the next section and chooses the transition cinematics
 * that play around it. CreateFlow refreshes the HUD results node and takes the
 * ProgressToNextSection from its next-section button. It pairs that with a set from
 * ChooseRandomCinematic, which hands out one set per call from a shuffled array and reshuffles
 * each time it wraps.
 */
using System;

using UnityEngine;

public class FlowToNextSectionParameters : FlowParameters
{
	#region parameters
	/////////////////////////////////////////////////////////////////////////
	// PARAMETERS
	/////////////////////////////////////////////////////////////////////////
	public GameObject OutroCinematicPreviousFlowBack;
	public GameObject OutroCinematicPreviousFlowForward;
	public GameObject IntroCinematicNextFlow;
	public WaveTransitionCinematicSet[] TransitionCinematics;
	/////////////////////////////////////////////////////////////////////////
	#endregion

	void ShuffleObjects()
	{
		// Each slot swaps with a random slot anywhere in the array, which may be itself, and the
		// array is reordered in place.
		for (int i = 0; i < TransitionCinematics.Length; i++)
		{
			int rnd = UnityEngine.Random.Range(0, TransitionCinematics.Length);
			WaveTransitionCinematicSet temp = TransitionCinematics[i];
			TransitionCinematics[i] = TransitionCinematics[rnd];
			TransitionCinematics[rnd] = temp;
		}
	}

	/// <summary>
	/// Index of the next set to hand out; zero means a new pass is starting and triggers a
	/// reshuffle.
	/// </summary>
	private int lastCinematic = 0;

	public WaveTransitionCinematicSet ChooseRandomCinematic()
	{
		// handle zero cases (cutscene is a prefab so it's not necessary to have one)
		if (TransitionCinematics.Length == 0)
		{
			return null;
		}
		if (lastCinematic == 0)
		{
			ShuffleObjects();
		}
		WaveTransitionCinematicSet cinematic = TransitionCinematics[lastCinematic];
		lastCinematic++;
		// With three sets, calls return shuffled slots 0, 1 and 2, then the index wraps to 0 and
		// the next call reshuffles first.
		if (lastCinematic >= TransitionCinematics.Length) lastCinematic = 0;
		return cinematic;
	}
	
#region interface
/////////////////////////////////////////////////////////////////////////
// PUBLIC INTERFACE
/////////////////////////////////////////////////////////////////////////
	public override LevelFlow CreateFlow(Action CompletedDelegate)
	{
		HUDUpdates resultNodeUpdater = UnityEngine.Object.FindObjectOfType(typeof(HUDUpdates)) as HUDUpdates;
		resultNodeUpdater.updateResultsNode();
		ProgressToNextSection progressToNextSection = resultNodeUpdater.NextSectionButton.GetComponent<ProgressToNextSection>();

		LevelFlowNextSection result = null;
		var cinematic = ChooseRandomCinematic();
		if (cinematic != null)
		{
			result = new LevelFlowNextSection(progressToNextSection, cinematic.OutroCinematicPreviousFlowBack, cinematic.OutroCinematicPreviousFlowForward, cinematic.IntroCinematicNextFlow);
		}
		else
		{
			// When there are no transition sets, the three cinematics set directly on this
			// component are used instead.
			result = new LevelFlowNextSection(progressToNextSection, OutroCinematicPreviousFlowBack, OutroCinematicPreviousFlowForward, IntroCinematicNextFlow);
		}
		result.Completed = CompletedDelegate;
		return result;
	}
	/////////////////////////////////////////////////////////////////////////
#endregion
}
