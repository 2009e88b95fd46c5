using UnityEngine;

/// <summary>
/// Represents all the parameters used to control certain spawn metrics in a level
/// </summary>
public class SpawnParameters : SingletonBehaviour<SpawnParameters>
{
	public enum SpawnSide
	{
		SpawnLeft = 0,
		SpawnRight,
		SpawnBoth
	}


    /// <summary>
    /// Left or Right forces every spawn to that side; Both lets EnemyFactory balance by enemy
    /// count.
    /// </summary>
    public SpawnSide ValidSpawnSides = SpawnSide.SpawnBoth;
    public int MaxEnemiesOnscreen = 6;
}
