/// <summary>
/// Waits its duration in game time, counting only while no tutorial stage is showing, so a
/// tutorial prompt does not use the delay up.
/// </summary>
public class LevelFlowTutorialDelay : LevelFlowDelay
{
	public LevelFlowTutorialDelay(float duration) : base(duration)
	{
	}

	public override void Update()
	{
		if (!SingletonBehaviour<TutorialManager>.Instance.IsTutorialActiveNow)
		{
			base.Update();
		}
	}
}
