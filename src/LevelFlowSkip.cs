/// <summary>
/// Does nothing and completes as soon as it starts.
/// </summary>
public class LevelFlowSkip : LevelFlow
{
	public override void Start()
	{
		Complete();
	}
}
