/*
 * Builds a flow that sets which sides enemies may spawn from. Both sides are allowed by default.
 */
using System;
using UnityEngine;

#region Flow Parameters
public class FlowSetEnemySpawnSideParameters : FlowParameters
{
    public SpawnParameters.SpawnSide ValidSpawnSides = SpawnParameters.SpawnSide.SpawnBoth;

    public override LevelFlow CreateFlow(Action CompletedDelegate) {
        return new LevelFlowSetSpawnSide(ValidSpawnSides) { Completed = CompletedDelegate };
    }
}
#endregion
