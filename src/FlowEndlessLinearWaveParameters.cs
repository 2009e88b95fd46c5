/*
 * Builds an endless linear wave from the inherited enemy list and on-screen cap. It also creates a
 * FlowRunner over setupParameters and hands it to the wave together with the list itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Flow Parameters
public class FlowEndlessLinearWaveParameters : FlowToLinearWaveParameters
{
    public List<FlowParameters> setupParameters;

    /// <summary>
    /// This is an overload rather than an override, so callers must use this factory version to get
    /// the setup runner.
    /// </summary>
    public LevelFlow CreateFlow(Action CompletedDelegate, LevelFlowFactory flowFactory)
    {
        WaveEnemies newWave = new WaveEnemies(Enemies);

        FlowRunner flowRunner = new FlowRunner(setupParameters, flowFactory);

        LevelFlowEndlessLinearWave newFlow = new LevelFlowEndlessLinearWave(newWave, MaxEnemiesOnscreen, setupParameters, flowRunner);
        EnemyPool enemyPool = new EnemyPool();
        newFlow.SetEnemyPool(enemyPool);
        newFlow.Completed = CompletedDelegate;

        return newFlow;
    }   
}
#endregion
