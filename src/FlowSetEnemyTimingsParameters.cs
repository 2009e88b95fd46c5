/*
 * Builds a LevelFlowSetEnemyTimings from the inspector's timing list, with the given completion
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Flow Parameters
public class FlowSetEnemyTimingsParameters : FlowParameters
{
    public List<float> Timings;

    public override LevelFlow CreateFlow(Action CompletedDelegate) {
        return new LevelFlowSetEnemyTimings(Timings) { Completed = CompletedDelegate };
    }
}
#endregion
