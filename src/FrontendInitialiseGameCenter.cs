/*
 * Starts Game Center setup after a delayed click, but only when an achievement manager instance
 * exists.
 */
using UnityEngine;

public class FrontendInitialiseGameCenter : MonoBehaviour
{
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	private void Start()
	{
		this.delay.Reset();
	}

	private void OnEnable()
	{
		// Re-enabling drops any click left pending, while disabling fires a pending one at once
		// rather than losing it.
		if (this.delay.IsSet())
		{
			this.delay.Reset();
		}
	}

	private void OnDisable()
	{
		if (this.delay.IsSet())
		{
			this.Trigger();
		}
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
		if (SingletonBehaviour<AchievementManager>.Instance != null)
		{
			SingletonBehaviour<AchievementManager>.Instance.InitGameCenter();
		}
	}
}
