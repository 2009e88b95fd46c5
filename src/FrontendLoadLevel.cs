/*
 * Loads a chosen tower sub-level by index after a click and a delay, and fires follow-up actions
 * on their own delays. OnClick checks that the load is possible, refreshes analytics IDs and
 * starts the countdown. Update performs the load and undoes the countdown state if the load fails.
 * SetLevelToLoadData sets what the next click loads.
 */
using UnityEngine;

public class FrontendLoadLevel : MonoBehaviour
{
	private bool loadLevelTriggered;

	private bool transiting;

	private float timeToTransit;

	public float delay;

	public FrontendDelayTrigger loadingMapDelay = new FrontendDelayTrigger();

	public int subLevelIndex = -1;

	public string TowerName;

	public LevelType levelType;

	public NeededAction[] onSuccess = new NeededAction[0];

	private CustomisationPlayer daCPlayer;

	public bool NeedItemUpdate;

	private void Start()
	{
		this.daCPlayer = CustomisationPlayer.GetPersistentInstance();
	}

	private void OnClick()
	{
		if (!base.enabled || this.transiting)
		{
			return;
		}
		// The level policy is assigned before the possibility check and stays assigned even when
		// the click is then rejected.
		SingletonBehaviour<LevelManager>.Instance.AssignLevelPolicy(this.levelType);
		if (!SingletonBehaviour<LevelManager>.Instance.IsLoadLevelByIndexPossible(this.TowerName, this.subLevelIndex))
		{
			return;
		}
		AnalyticsSubmitter.UpdatePerkSwrveIDs();
		if (this.NeedItemUpdate)
		{
			AnalyticsSubmitter.UpdateDojoSwrveIDs();
			AnalyticsSubmitter.UpdateItemSwrveIDs();
		}
		this.daCPlayer.ClearLevelHealthLock();
		this.loadLevelTriggered = false;
		this.transiting = true;
		this.timeToTransit = this.delay;
		NeededAction[] successActions = this.onSuccess;
		for (int i = 0; i < successActions.Length; i++)
		{
			NeededAction neededAction = successActions[i];
			neededAction.delay.Set();
		}
		this.loadingMapDelay.Set();
	}

	private void Update()
	{
		if (this.transiting && !this.loadLevelTriggered)
		{
			this.timeToTransit -= Time.deltaTime;
			// The check is strictly below zero, so even a delay of 0 waits for an Update whose
			// frame time is positive.
			if (this.timeToTransit < 0f)
			{
				this.loadLevelTriggered = true;
				if (!SingletonBehaviour<LevelManager>.Instance.LoadLevelByIndex(this.TowerName, this.subLevelIndex))
				{
					// A failed load clears both flags so the button can be clicked again.
					// Challenge mode is only requested after a successful load call.
					this.loadLevelTriggered = false;
					this.transiting = false;
				}
				if (this.loadLevelTriggered)
				{
					SingletonBehaviour<ChallengeMgr>.Instance.RequestChallengeMode();
				}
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

	public void SetLevelToLoadData(string towerName, int subLevelIndex, LevelType levelType)
	{
		this.TowerName = towerName;
		this.subLevelIndex = subLevelIndex;
		this.levelType = levelType;
	}
}
