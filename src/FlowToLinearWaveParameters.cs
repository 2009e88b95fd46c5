/*
 * Describes a wave whose listed enemies are handed to a LevelFlowLinearWave, which keeps at most
 * MaxEnemiesOnscreen of them on screen at once. The enemy total it reports is the length of that
 * list, and IsWave marks this step as a wave.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class FlowToLinearWaveParameters : FlowParameters
{
	#region parameters
	/////////////////////////////////////////////////////////////////////////
	// PARAMETERS
	/////////////////////////////////////////////////////////////////////////
	public List<GameObject> Enemies;
	public int MaxEnemiesOnscreen = 6;
	#endregion

	#region interface
	/////////////////////////////////////////////////////////////////////////
	// PUBLIC INTERFACE
	/////////////////////////////////////////////////////////////////////////
	public override int GetEnemyTotal()
	{ return Enemies.Count; }

	public override bool IsWave()
	{ return true; }

	public override LevelFlow CreateFlow(Action CompletedDelegate)
	{
		WaveEnemies waveEnemies = new WaveEnemies(Enemies);
		LevelFlowLinearWave levelFlowLinearWave = new LevelFlowLinearWave(waveEnemies, MaxEnemiesOnscreen);
		// Each created flow gets its own new EnemyPool, so flows built from these parameters do
		// not share a pool.
		EnemyPool enemyPool = new EnemyPool();
		levelFlowLinearWave.SetEnemyPool(enemyPool);
		levelFlowLinearWave.Completed = CompletedDelegate;
		return levelFlowLinearWave;
	}
	#endregion
}
