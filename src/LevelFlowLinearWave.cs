using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the wave's enemies in order through its pool, keeping no more than the on-screen cap
/// alive at once, and completes once every enemy has been spawned and destroyed.
/// </summary>
public class LevelFlowLinearWave : LevelFlow
{
	private WaveEnemies waveEnemies;
	private int maxOnScreen;
	private EnemyPool enemyPool;

	/// <summary>
	/// Index in the wave of the last enemy spawned; -1 before the first.
	/// </summary>
	private int spawnedEnemyIndex = -1;
	private bool running;

	public LevelFlowLinearWave(WaveEnemies waveEnemies, int maxOnScreen)
	{
		this.waveEnemies = waveEnemies;
		this.maxOnScreen = maxOnScreen;
	}

	public void SetEnemyPool(EnemyPool enemyPool)
	{
		this.enemyPool = enemyPool;
	}

	/// <summary>
	/// Names of the wave's enemy prefabs, in spawn order.
	/// </summary>
	public List<string> EnemiesInWave()
	{
		List<string> names = new List<string>();
		foreach (GameObject enemy in waveEnemies.Enemies)
		{
			names.Add(enemy.name);
		}
		return names;
	}

	public int GetSpawnedEnemyIndex()
	{
		return spawnedEnemyIndex;
	}

	public override void Start()
	{
		running = true;
		spawnedEnemyIndex = -1;

		SingletonBehaviour<AICoordinator>.Instance.NewWaveStarting();

		EnemyController.EnemyDestroyed += OnEnemyDestroyed;
	}

	/// <summary>
	/// Spawns at most one enemy a frame, and only while a local player exists.
	/// </summary>
	public override void Update()
	{
		if (!running)
		{
			return;
		}

		bool allSpawned = spawnedEnemyIndex + 1 >= waveEnemies.Count();

		if (!allSpawned && PlayerController.LocalPlayer != null && enemyPool.ActiveCount < GetMaxOnScreen())
		{
			spawnedEnemyIndex++;
			enemyPool.Spawn(waveEnemies.GetEnemy(spawnedEnemyIndex), PlayerController.LocalPlayer.transform);
			return;
		}

		CheckFinished();
	}

	public override void Stop()
	{
		Shutdown();
	}

	/// <summary>
	/// Runs once, when the last enemy of the wave is gone.
	/// </summary>
	protected virtual void Finish()
	{
		Shutdown();
		Complete();
	}

	protected bool IsRunning
	{
		get { return running; }
	}

	private void Shutdown()
	{
		running = false;
		EnemyController.EnemyDestroyed -= OnEnemyDestroyed;
	}

	/// <summary>
	/// The wave's own cap and the level's SpawnParameters cap both apply.
	/// </summary>
	private int GetMaxOnScreen()
	{
		return Mathf.Min(maxOnScreen, SingletonBehaviour<SpawnParameters>.Instance.MaxEnemiesOnscreen);
	}

	private void OnEnemyDestroyed(EnemyController enemy)
	{
		enemyPool.Remove(enemy.gameObject);
		CheckFinished();
	}

	private void CheckFinished()
	{
		if (running && spawnedEnemyIndex + 1 >= waveEnemies.Count() && enemyPool.ActiveCount == 0)
		{
			Finish();
		}
	}
}
