/// <summary>
/// Runs its own list of flows and completes when the last of them has.
/// </summary>
public class LevelFlowChain : LevelFlow
{
	private FlowRunner runner;

	public LevelFlowChain(FlowRunner runner)
	{
		this.runner = runner;
	}

	public override void Start()
	{
		runner.Start();
	}

	public override void Update()
	{
		runner.Update();
	}

	public override void Stop()
	{
		runner.Stop();
	}

	public void OnRunnerFinished()
	{
		Complete();
	}
}
