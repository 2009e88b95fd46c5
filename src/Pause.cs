/*
 * A click arms a timescale-independent delay; when it fires, Update toggles the LevelManager
 * between paused and unpaused.
 */
using UnityEngine;

[AddComponentMenu("HUD/Level/Pause")]
public class Pause : MonoBehaviour
{
	public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();

	/// <summary>
	/// Shared by all Pause instances; Start and OnDestroy reset it so the next trigger pauses.
	/// </summary>
	private static bool PauseNeeded = true;

	private void Start()
	{
		delay.Reset();
		PauseNeeded = true;
	}

	private void OnClick()
	{
		delay.Set();
	}

	private void Update()
	{
		if (delay.IsTriggered())
		{
			Trigger();
		}
	}

	private void Trigger()
	{
		SingletonBehaviour<LevelManager>.Instance.SetPaused(PauseNeeded);
		PauseNeeded = !PauseNeeded;
		delay.Reset();
	}

	private void OnDestroy()
	{
		PauseNeeded = true;
	}
}
