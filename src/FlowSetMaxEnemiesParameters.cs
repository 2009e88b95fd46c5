/*
 * Builds a flow that applies an on-screen enemy cap, which is six by default.
 */
using System;
using UnityEngine;

#region Flow Parameters
public class FlowSetMaxEnemiesParameters : FlowParameters
{
    public int MaxEnemiesOnscreen = 6;

    public override LevelFlow CreateFlow(Action CompletedDelegate) {
        return new LevelFlowSetMaxEnemies(MaxEnemiesOnscreen) { Completed = CompletedDelegate };
    }
}
#endregion
