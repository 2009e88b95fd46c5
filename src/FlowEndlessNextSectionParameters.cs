/*
 * Creates the transition between endless sections. It refreshes the HUD results, then builds a
 * LevelFlowEndlessNextSection driven by the next-section button. Its outro and intro cinematics
 * come from a rotating transition set or, when none are configured, from this asset's own fields.
 */
using System;
using UnityEngine;

#region Flow Parameters
public class FlowEndlessNextSectionParameters : FlowParameters
{    
    public GameObject OutroCinematicPreviousFlowBack;
    public GameObject OutroCinematicPreviousFlowForward;
    public GameObject IntroCinematicNextFlow;
    public WaveTransitionCinematicSet[] TransitionCinematics;
    public PlayerController playerController;
    public float delay = 1.5f;

    /// <summary>
    /// Index of the next set to hand out. Returning to 0 starts a new shuffled pass.
    /// </summary>
    private int lastCinematic;

    void ShuffleObjects()
    {
        for (int i = 0; i < TransitionCinematics.Length; i++)
        {
            int swapIdx = UnityEngine.Random.Range(0, TransitionCinematics.Length);
            WaveTransitionCinematicSet temp = TransitionCinematics[i];
            TransitionCinematics[i] = TransitionCinematics[swapIdx];
            TransitionCinematics[swapIdx] = temp;
        }
    }

    /// <summary>
    /// Cycles through the array so each set appears once per pass. With 3 sets, the calls return
    /// slots 0, 1 and 2, then reshuffle and start again.
    /// </summary>
    public WaveTransitionCinematicSet ChooseRandomCinematic()
    {
        // An empty array gives null, so CreateFlow falls back to the asset's own cinematics.
        if (TransitionCinematics.Length == 0) { return null; }
        if (lastCinematic == 0)
        {
            ShuffleObjects();
        }
        WaveTransitionCinematicSet result = TransitionCinematics[lastCinematic];
        lastCinematic++;
        if (lastCinematic >= TransitionCinematics.Length)
        {
            lastCinematic = 0;
        }
        return result;
    }

    public override LevelFlow CreateFlow(Action CompletedDelegate)
    {
        // Requires a HUDUpdates in the scene.
        HUDUpdates hudUpdates = FindObjectOfType(typeof(HUDUpdates)) as HUDUpdates;
        hudUpdates.updateResultsNode();
        ProgressToNextSection sectionProgressButton = hudUpdates.NextSectionButton.GetComponent<ProgressToNextSection>();
        LevelFlowEndlessNextSection NewFlow = null;
        var nextCinematic = ChooseRandomCinematic();
        if (nextCinematic != null)
        {
            NewFlow = new LevelFlowEndlessNextSection(sectionProgressButton, nextCinematic.OutroCinematicPreviousFlowBack, nextCinematic.OutroCinematicPreviousFlowForward, nextCinematic.IntroCinematicNextFlow, playerController);
        }
        else
        {
            NewFlow = new LevelFlowEndlessNextSection(sectionProgressButton, OutroCinematicPreviousFlowBack, OutroCinematicPreviousFlowForward, IntroCinematicNextFlow, playerController);
        }
        NewFlow.Completed = CompletedDelegate;
        NewFlow.delay = delay;
        return NewFlow;
    }
}
#endregion
