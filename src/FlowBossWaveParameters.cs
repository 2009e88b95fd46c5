/*
 * Asset settings for a boss wave. CreateFlow copies the Bosses list into a WaveEnemies, builds a
 * LevelFlowBossWave with the on-screen cap and a fresh EnemyPool, and attaches the completion
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Flow Parameters
[Serializable]
public class FlowBossWaveParameters : FlowParameters
{
    public List<GameObject> Bosses = new List<GameObject>();
    List<GameObject> Enemies = new List<GameObject>();
    /// <summary>
    /// Passed to LevelFlowBossWave as the on-screen limit. Being private, it is not serialized and
    /// does not appear in the inspector.
    /// </summary>
    int MaxEnemiesOnscreen = 1;
    
    public override int GetEnemyTotal() {
        return Enemies.Count + Bosses.Count;
    }


    public override bool IsWave() {
        return true;
    }
    
    public override LevelFlow CreateFlow(Action CompletedDelegate)
    {
        List<GameObject> allEnemies = new List<GameObject>();
        allEnemies.AddRange(Bosses);

        WaveEnemies newWave = new WaveEnemies(allEnemies);
        
        LevelFlowBossWave newFlow = new LevelFlowBossWave(newWave, MaxEnemiesOnscreen);
        EnemyPool enemyPool = new EnemyPool();
        newFlow.SetEnemyPool(enemyPool);
        newFlow.Completed = CompletedDelegate;

        return newFlow;
    }   
}
#endregion
