using UnityEngine;

/// <summary>
/// Waits its duration in game time, counting only while no tutorial stage is showing, so a
/// tutorial prompt does not use the delay up.
/// </summary>
public class LevelFlowTutorialDelay : LevelFlow
{
	private float duration;
	private float elapsed;
	private bool running;

	public LevelFlowTutorialDelay(float duration)
	{
		this.duration = duration;
	}

	public override void Start()
	{
		elapsed = 0.0f;
		running = true;
	}

	public override void Update()
	{
		if (!running || SingletonBehaviour<TutorialManager>.Instance.IsTutorialActiveNow)
		{
			return;
		}

		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			running = false;
			Complete();
		}
	}

	public override void Stop()
	{
		running = false;
	}
}
