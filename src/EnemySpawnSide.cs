/// <summary>
/// The side of the player an enemy is spawned on.
/// </summary>
public enum EnemySpawnSide
{
	Left,
	Right,
}
