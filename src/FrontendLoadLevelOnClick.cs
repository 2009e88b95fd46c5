/*
 * Loads a named scene after a click and a delay that ignores timescale, so the delay still counts
 * while the game is paused.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Load Level On Click")]
public class FrontendLoadLevelOnClick : MonoBehaviour
{
	public string levelName;

	public bool loadAdditively;

	public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();

	public bool UnpauseGame = true;

	private void Start()
	{
		this.delay.Reset();
	}

	private void Update()
	{
		if (this.delay.IsTriggered())
		{
			this.Trigger();
		}
	}

	private void OnClick()
	{
		this.delay.Set();
	}

	private void Trigger()
	{
		// With no level name nothing loads, but the delay is still reset below so the next click
		// can arm it again.
		if (!string.IsNullOrEmpty(this.levelName))
		{
			if (this.UnpauseGame && SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel)
			{
				SingletonBehaviour<LevelManager>.Instance.SetPaused(false);
			}
			SingletonBehaviour<LevelManager>.Instance.RegenerateGear();
			if (this.loadAdditively)
			{
				Application.LoadLevelAdditiveAsync(this.levelName);
			}
			else
			{
				// Analytics IDs are refreshed only for a full replace load, not for an additive
				// one.
				AnalyticsSubmitter.UpdateItemSwrveIDs();
				AnalyticsSubmitter.UpdateDojoSwrveIDs();
				Application.LoadLevelAsync(this.levelName);
			}
		}
		this.delay.Reset();
	}
}
