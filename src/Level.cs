using System;

/// <summary>
/// The running level: its flows, one after another, until the last one calls back.
/// </summary>
public class Level
{
	private Action onAllFlowsDone;
	private FlowRunner runner;

	/// <summary>
	/// onAllFlowsDone may be null.
	/// </summary>
	public Level(Action onAllFlowsDone, FlowRunner runner)
	{
		this.onAllFlowsDone = onAllFlowsDone;
		this.runner = runner;
		runner.SetCompletedDelegate(OnAllFlowsDone);
	}

	public void Start()
	{
		runner.Start();
	}

	public void Update()
	{
		runner.Update();
	}

	public void Stop()
	{
		runner.Stop();
	}

	private void OnAllFlowsDone()
	{
		if (onAllFlowsDone != null)
		{
			onAllFlowsDone();
		}
	}
}
