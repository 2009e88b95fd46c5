/*
 * A click arms a delay that ignores timescale. When Update sees it fire, the level manager is
 * asked to prompt endless mode and the delay is reset.
 */
using UnityEngine;
using System.Timers;

/// <summary>
/// I prompt the consideration of endless mode
/// </summary>
public class FrontendPromptEndlessMode : MonoBehaviour
{	
	public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();
	
	private void Start()
	{
		delay.Reset();
	}

	private void Update()
	{
		if( delay.IsTriggered() )
			Trigger();
	}
	
	private void OnClick()
	{		
		delay.Set();
	}
	
	private void Trigger()
	{
		SingletonBehaviour<LevelManager>.Instance.PromptEndlessMode();
		delay.Reset();
	}

}
