using System.Collections.Generic;

/// <summary>
/// Endless mode itself: the easy, medium and hard chains in turn, then the hard chain again and
/// again (reshuffled each time) for as long as the player lasts. It never completes. The chains are
/// built from its first Update: building one looks up the player, whom the floor's spawner brings in
/// on the scene's Start, after the level's flows have started.
/// </summary>
public class LevelFlowEndlessRunner : LevelFlow
{
	private FlowRunner runner;
	private LevelFlowFactory flowFactory;
	private FlowEndlessChainParameters repeatedChain;
	private EndlessEnemyScaleUpMonitor monitor;
	private bool startPending;

	public LevelFlowEndlessRunner(FlowRunner runner, LevelFlowFactory flowFactory, FlowEndlessChainParameters repeatedChain, EndlessEnemyScaleUpMonitor monitor)
	{
		this.runner = runner;
		this.flowFactory = flowFactory;
		this.repeatedChain = repeatedChain;
		this.monitor = monitor;
	}

	public override void Start()
	{
		startPending = true;
	}

	public override void Update()
	{
		if (startPending)
		{
			startPending = false;
			runner.Start();
			return;
		}

		runner.Update();
	}

	/// <summary>
	/// The enemy scale-up ends with the run.
	/// </summary>
	public override void Stop()
	{
		startPending = false;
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
