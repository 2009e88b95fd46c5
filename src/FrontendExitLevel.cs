/*
 * Exits the current level when a click's time-scale-independent delay fires. If UnpauseGame is set
 * and level time is paused, it unpauses the level first.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Exit Level")]
public class FrontendExitLevel : MonoBehaviour
{
	public bool UnpauseGame = false;
	public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();

	void Start()
	{
		delay.Reset();
	}

	void Update()
	{
		if( delay.IsTriggered( ))
			Trigger();
	}
	
	void OnClick()
	{
		delay.Set();
	}

	void Trigger()
	{
		if ( UnpauseGame && SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel )
		{
			SingletonBehaviour<LevelManager>.Instance.SetPaused(false);
		}
		SingletonBehaviour<LevelManager>.Instance.LevelExited();
		delay.Reset();
	}
}
