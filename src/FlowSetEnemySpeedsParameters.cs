/*
 * Builds a LevelFlowSetEnemySpeeds from the inspector's speed list, with the given completion
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Flow Parameters
public class FlowSetEnemySpeedsParameters : FlowParameters
{
    public List<float> Speeds;

    public override LevelFlow CreateFlow(Action CompletedDelegate) {
        return new LevelFlowSetEnemySpeeds(Speeds) { Completed = CompletedDelegate };
    }
}
#endregion
