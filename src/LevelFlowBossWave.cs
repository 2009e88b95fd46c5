using System;

/// <summary>
/// A linear wave of bosses. FlowStarted is raised once the first boss is in the scene, and
/// FlowStopped when the wave ends or is stopped.
/// </summary>
public class LevelFlowBossWave : LevelFlowLinearWave
{
	public static Action FlowStarted;
	public static Action FlowStopped;

	private bool started;

	public LevelFlowBossWave(WaveEnemies waveEnemies, int maxOnScreen)
		: base(waveEnemies, maxOnScreen)
	{
	}

	public override void Update()
	{
		base.Update();

		if (!started && IsRunning && GetSpawnedEnemyIndex() >= 0)
		{
			started = true;

			if (FlowStarted != null)
			{
				FlowStarted();
			}
		}
	}

	public override void Stop()
	{
		base.Stop();
		RaiseStopped();
	}

	protected override void Finish()
	{
		RaiseStopped();
		base.Finish();
	}

	private void RaiseStopped()
	{
		if (started)
		{
			started = false;

			if (FlowStopped != null)
			{
				FlowStopped();
			}
		}
	}
}
