/*
 * Loads the most recent level after a click once a delay runs down, and fires a list of follow-up
 * actions on their own delays.
 */
using UnityEngine;

public class FrontendLoadLatestLevel : MonoBehaviour
{
	private bool transiting;

	private float timeToTransit;

	public float delay;

	private CustomisationPlayer daCPlayer;

	private bool triggeredLoad;

	public NeededAction[] onSuccess = new NeededAction[0];

	private void Start()
	{
		this.daCPlayer = CustomisationPlayer.GetPersistentInstance();
	}

	private void OnClick()
	{
		// Clicks are ignored while disabled or already counting down. The transiting flag stays
		// true afterwards, so further clicks have no effect.
		if (base.enabled && !this.transiting)
		{
			this.daCPlayer.ClearLevelHealthLock();
			this.transiting = true;
			this.triggeredLoad = false;
			this.timeToTransit = this.delay;
			SingletonBehaviour<ChallengeMgr>.Instance.RequestChallengeMode();
			foreach (NeededAction neededAction in this.onSuccess)
			{
				neededAction.delay.Set();
			}
		}
	}

	private void Update()
	{
		if (this.transiting)
		{
			this.timeToTransit -= Time.deltaTime;
			// Counts down with scaled frame time and loads at most once; with a delay of 0 the
			// first Update loads. A paused level time is unpaused before loading.
			if (this.timeToTransit <= 0f && !this.triggeredLoad)
			{
				this.triggeredLoad = true;
				if (SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel)
				{
					SingletonBehaviour<LevelManager>.Instance.SetPaused(false);
				}
				this.LoadLevel();
			}
		}
		NeededAction[] successActions = this.onSuccess;
		for (int i = 0; i < successActions.Length; i++)
		{
			NeededAction neededAction = successActions[i];
			if (neededAction.delay.IsTriggered())
			{
				neededAction.Trigger();
			}
		}
	}

	/// <summary>
	/// Virtual, so a subclass can load a different level when the countdown ends.
	/// </summary>
	protected virtual void LoadLevel()
	{
		SingletonBehaviour<LevelManager>.Instance.LoadLatestLevel();
	}
}
