using System.Collections.Generic;

/// <summary>
/// An endless wave: its setup flows (spawn side, speeds, timings, caps) run first, then the
/// enemies come as in a linear wave.
/// </summary>
public class LevelFlowEndlessLinearWave : LevelFlowLinearWave
{
	private List<FlowParameters> setupParameters;
	private FlowRunner setupRunner;
	private bool settingUp;

	public LevelFlowEndlessLinearWave(WaveEnemies waveEnemies, int maxOnScreen, List<FlowParameters> setupParameters, FlowRunner setupRunner)
		: base(waveEnemies, maxOnScreen)
	{
		this.setupParameters = setupParameters;
		this.setupRunner = setupRunner;
	}

	public override void Start()
	{
		if (setupParameters == null || setupParameters.Count == 0)
		{
			base.Start();
			return;
		}

		settingUp = true;
		setupRunner.SetCompletedDelegate(OnSetupFinished);
		setupRunner.Start();
	}

	public override void Update()
	{
		if (settingUp)
		{
			setupRunner.Update();
			return;
		}

		base.Update();
	}

	public override void Stop()
	{
		if (settingUp)
		{
			settingUp = false;
			setupRunner.Stop();
		}

		base.Stop();
	}

	private void OnSetupFinished()
	{
		settingUp = false;
		base.Start();
	}
}
