/*
 * Runs a list of child flow assets in sequence through a FlowRunner wrapped in a LevelFlowChain,
 * which reports completion once the runner finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Flow Parameters
public class FlowChainParameters : FlowParameters
{
    public List<FlowParameters> Flows;

    /// <summary>
    /// Only the factory overload can build a chain, because the FlowRunner needs the factory.
    /// </summary>
    public override LevelFlow CreateFlow(Action CompletedDelegate) {
        throw new Exception("Cannot create chain flow without a flow factory");
    }

    public LevelFlow CreateFlow(Action CompletedDelegate, LevelFlowFactory flowFactory) {
        // An unset list is replaced on the asset itself by a single 10-unit delay, so later calls
        // reuse that list.
        if (Flows == null) {
            Flows = new List<FlowParameters>();

            FlowToDelayParameters delayParams = new FlowToDelayParameters();
            delayParams.DelayDuration = 10;

            Flows.Add(delayParams);
        }
       
        FlowRunner flowRunner = new FlowRunner(Flows, flowFactory);

        LevelFlowChain newFlow = new LevelFlowChain(flowRunner);
        newFlow.Completed = CompletedDelegate;

        flowRunner.SetCompletedDelegate(newFlow.OnRunnerFinished);

        return newFlow;
    }
}
#endregion
