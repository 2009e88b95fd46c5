/*
 * Update only adds time between Start and either Stop or completion, so Complete fires at most
 * once per Start.
 */
using UnityEngine;

/// <summary>
/// Waits its duration in game time, then completes.
/// </summary>
public class LevelFlowDelay : LevelFlow
{
	private float duration;
	private float elapsed;
	private bool running;

	public LevelFlowDelay(float duration)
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
		if (!running)
		{
			return;
		}

		elapsed += Time.deltaTime;
		// A zero or negative duration completes on the first Update after Start.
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
