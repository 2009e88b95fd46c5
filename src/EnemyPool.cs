using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a wave's enemies through the EnemyFactory and keeps those still alive, so the wave can
/// tell how many are on screen.
/// </summary>
public class EnemyPool
{
	/// <summary>
	/// Same distance as the EnemyFactory default.
	/// </summary>
	private const float SpawnDistanceFromPlayer = 5.0f;

	private EnemyFactory factory = new EnemyFactory(SpawnDistanceFromPlayer);
	private List<GameObject> enemies = new List<GameObject>();
	private int spawnCount;

	/// <summary>
	/// Enemies spawned from this pool that have not been destroyed yet.
	/// </summary>
	public int ActiveCount
	{
		get
		{
			enemies.RemoveAll(enemy => enemy == null);
			return enemies.Count;
		}
	}

	/// <summary>
	/// Each spawn takes the next lane, so consecutive enemies do not stand on one spot.
	/// </summary>
	public GameObject Spawn(GameObject enemyPrefab, Transform playerTransform)
	{
		GameObject enemy = factory.SpawnEnemy(enemyPrefab, spawnCount, playerTransform);
		spawnCount++;
		enemies.Add(enemy);
		return enemy;
	}

	/// <summary>
	/// Returns false for an enemy this pool did not spawn.
	/// </summary>
	public bool Remove(GameObject enemy)
	{
		return enemies.Remove(enemy);
	}
}
