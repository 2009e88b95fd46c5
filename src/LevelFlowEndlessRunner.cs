using System.Collections.Generic;

/// <summary>
/// Endless mode itself: the easy, medium and hard chains in turn, then the hard chain again and
/// again (reshuffled each time) for as long as the player lasts. It never completes.
/// </summary>
public class LevelFlowEndlessRunner : LevelFlow
{
	private FlowRunner runner;
	private LevelFlowFactory flowFactory;
	private FlowEndlessChainParameters repeatedChain;
	private EndlessEnemyScaleUpMonitor monitor;

	public LevelFlowEndlessRunner(FlowRunner runner, LevelFlowFactory flowFactory, FlowEndlessChainParameters repeatedChain, EndlessEnemyScaleUpMonitor monitor)
	{
		this.runner = runner;
		this.flowFactory = flowFactory;
		this.repeatedChain = repeatedChain;
		this.monitor = monitor;
	}

	public override void Start()
	{
		runner.Start();
	}

	public override void Update()
	{
		runner.Update();
	}

	/// <summary>
	/// The enemy scale-up ends with the run.
	/// </summary>
	public override void Stop()
	{
		runner.Stop();
		monitor.enabled = false;
	}

	public void OnRunnerFinished()
	{
		repeatedChain.StartWave = 0;
		repeatedChain.InsertCutscene = false;

		runner = new FlowRunner(new List<FlowParameters> { repeatedChain }, flowFactory);
		runner.SetCompletedDelegate(OnRunnerFinished);
		runner.Start();
	}
}
