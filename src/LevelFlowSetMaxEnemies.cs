/// <summary>
/// Sets how many enemies may be on screen at once, then completes.
/// </summary>
public class LevelFlowSetMaxEnemies : LevelFlow
{
	private int maxEnemiesOnscreen;

	public LevelFlowSetMaxEnemies(int maxEnemiesOnscreen)
	{
		this.maxEnemiesOnscreen = maxEnemiesOnscreen;
	}

	public override void Start()
	{
		SingletonBehaviour<SpawnParameters>.Instance.MaxEnemiesOnscreen = maxEnemiesOnscreen;
		Complete();
	}
}
