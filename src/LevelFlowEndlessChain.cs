using System.Collections.Generic;

/// <summary>
/// One difficulty band of endless mode: waves, each followed by its vending machine break and a
/// transition cutscene. The first startWave waves are fast-forwarded (counted, not fought). The
/// chain where play begins first plays IntroFlow, whose end is told to the flow finish reporter.
/// Nothing happens before the chain's first Update, so the HUD has been set up by the time the
/// fast-forwarded waves are counted.
/// </summary>
public class LevelFlowEndlessChain : LevelFlow
{
	/// <summary>
	/// A wave, its vending machine break and its cutscene.
	/// </summary>
	private const int FlowsPerWave = 3;

	public int startWave;
	public bool insertCutscene;
	public EndlessAnalyticsSubmitter analytics;
	public FlowParameters IntroFlow;
	public FlowFinishReporter flowFinishReporter;

	private FlowRunner runner;
	private FlowRunner introRunner;
	private bool startPending;

	public LevelFlowEndlessChain(FlowRunner runner)
	{
		this.runner = runner;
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
			Begin();
			return;
		}

		if (introRunner != null)
		{
			introRunner.Update();
		}
		else
		{
			runner.Update();
		}
	}

	public override void Stop()
	{
		startPending = false;

		if (introRunner != null)
		{
			introRunner.Stop();
			introRunner = null;
		}

		runner.Stop();
	}

	public void OnRunnerFinished()
	{
		Complete();
	}

	private void Begin()
	{
		runner.FastForward(0, startWave * FlowsPerWave);

		if (insertCutscene && IntroFlow != null)
		{
			introRunner = new FlowRunner(new List<FlowParameters> { IntroFlow }, runner.Factory);
			introRunner.SetFlowCompletedDelegate(flowFinishReporter.OnFlowFinish);
			introRunner.SetCompletedDelegate(OnIntroFinished);
			introRunner.Start();
		}
		else
		{
			runner.Start();
		}
	}

	private void OnIntroFinished()
	{
		introRunner = null;
		runner.Start();
	}
}
