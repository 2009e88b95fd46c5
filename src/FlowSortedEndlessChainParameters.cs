using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An endless chain whose waves run in the order they are listed instead of shuffled, as the easy
/// and medium bands are authored from easiest to hardest. Each wave is still followed by the
/// vending machine break and a transition cutscene.
/// </summary>
public class FlowSortedEndlessChainParameters : FlowEndlessChainParameters
{
	public new LevelFlow CreateFlow(Action CompletedDelegate, LevelFlowFactory flowFactory)
	{
		if (Flows == null)
		{
			Flows = new List<FlowParameters>();

			FlowToDelayParameters delayParams = new FlowToDelayParameters();
			delayParams.DelayDuration = 10;
			Flows.Add(delayParams);
		}

		List<FlowParameters> appendedFlow = new List<FlowParameters>();

		PlayerController playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		for (int i = 0; i < Flows.Count; i++)
		{
			appendedFlow.Add(Flows[i]);
			appendedFlow.Add(VendingMachineFlowParameters);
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
		flowRunner.SetFlowCompletedDelegate(monitor.OnEndlessWaveComplete);

		return newFlow;
	}
}
