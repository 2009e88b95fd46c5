/// <summary>
/// Sets the sides later enemies may spawn on, then completes.
/// </summary>
public class LevelFlowSetSpawnSide : LevelFlow
{
	private SpawnParameters.SpawnSide validSpawnSides;

	public LevelFlowSetSpawnSide(SpawnParameters.SpawnSide validSpawnSides)
	{
		this.validSpawnSides = validSpawnSides;
	}

	public override void Start()
	{
		SingletonBehaviour<SpawnParameters>.Instance.ValidSpawnSides = validSpawnSides;
		Complete();
	}
}
