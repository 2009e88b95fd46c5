/*
 * Builds one endless-mode chain. The flow list is shuffled with the shared seeded generator, and
 * each flow is then followed by a vending machine step and a randomly picked section cutscene. The
 * result runs in a LevelFlowEndlessChain whose start wave, cutscene flag, analytics, intro and
 * finish reporter come from fields filled in by the endless runner. RandomGen and monitor must be
 * set before calling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Flow Parameters
public class FlowEndlessChainParameters : FlowParameters
{
    public List<FlowParameters> Flows;
    public List<FlowEndlessNextSectionParameters> CutsceneFlows;
    public FlowVendingMachinesParameters VendingMachineFlowParameters;
    [HideInInspector]
    public FlowParameters IntroEvent;
    [HideInInspector]
    public RandomNumberGenerator RandomGen;
    [HideInInspector]
    public EndlessEnemyScaleUpMonitor monitor;
    [HideInInspector]
    public EndlessAnalyticsSubmitter analytics;
    [HideInInspector]
    public FlowFinishReporter finishReporter;
    [HideInInspector]
    public int StartWave;
    [HideInInspector]
    public bool InsertCutscene;
    public PlayerController playerController;

    public override LevelFlow CreateFlow(Action CompletedDelegate) {
        throw new Exception("Cannot create chain flow without a flow factory");
    }

    public LevelFlow CreateFlow(Action CompletedDelegate, LevelFlowFactory flowFactory) {
        if (Flows == null) {
            Flows = new List<FlowParameters>();

            FlowToDelayParameters delayParams = new FlowToDelayParameters();
            delayParams.DelayDuration = 10;
            Flows.Add(delayParams);
        }

        // Shuffles a copy so the order of the asset's Flows stays unchanged.
        List<FlowParameters> sortedFlows = new List<FlowParameters>(Flows);

        for (int i = 0; i < sortedFlows.Count; i++) {
            // Assumes GetValue stays below 1. For example, 0.6 with 4 flows swaps with index 2.
            int indexToSwap = (int)(RandomGen.GetValue() * sortedFlows.Count);
            FlowParameters temp = sortedFlows[i];
            sortedFlows[i] = sortedFlows[indexToSwap];
            sortedFlows[indexToSwap] = temp;
        }

        List<FlowParameters> appendedFlow = new List<FlowParameters>();

        PlayerController playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        // Adds three entries per flow (the flow, the vending machines and a cutscene), so 2 flows
        // give 6 steps.
        for (int i = 0; i < Flows.Count; i++)
        {
            appendedFlow.Add(sortedFlows[i]);
            appendedFlow.Add(VendingMachineFlowParameters);
            // Picked with Unity's global random rather than RandomGen, so the same cutscene asset
            // may repeat and has this player assigned again.
            FlowEndlessNextSectionParameters nextCutscene = CutsceneFlows[(int)(UnityEngine.Random.value * CutsceneFlows.Count)];
            nextCutscene.playerController = playerController;
            appendedFlow.Add(nextCutscene);
        }

        FlowRunner flowRunner = new FlowRunner(appendedFlow, flowFactory);
        LevelFlowEndlessChain newFlow = new LevelFlowEndlessChain(flowRunner);
        newFlow.startWave = StartWave;
        newFlow.insertCutscene = InsertCutscene;
        newFlow.Completed = CompletedDelegate;
        newFlow.analytics = analytics;
        newFlow.IntroFlow = IntroEvent;
        newFlow.flowFinishReporter = finishReporter;

        flowRunner.SetCompletedDelegate(newFlow.OnRunnerFinished);
        // The monitor is told about every single flow completion, while the chain only hears about
        // the end of the whole list.
        flowRunner.SetFlowCompletedDelegate(monitor.OnEndlessWaveComplete);

        return newFlow;
    }
}
#endregion
