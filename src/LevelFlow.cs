using System;

/// <summary>
/// One step of a level, built by a FlowParameters asset. The runner starts it, ticks it every
/// frame and moves on once it calls Completed.
/// </summary>
public abstract class LevelFlow
{
	public Action Completed;

	public abstract void Start();

	public virtual void Update()
	{
	}

	/// <summary>
	/// Ends the flow early; Completed is not called.
	/// </summary>
	public virtual void Stop()
	{
	}

	protected void Complete()
	{
		if (Completed != null)
		{
			Completed();
		}
	}
}
