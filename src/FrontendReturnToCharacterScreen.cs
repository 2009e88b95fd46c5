/*
 * A click arms this component's delay and the delay of every onSuccess action. Update checks all
 * of them each frame, so each action runs on its own timing, separately from the return to the
 * character screen.
 */
using UnityEngine;
using System.Timers;

/// <summary>
/// I return to character screen on a button's activation
/// </summary>
[AddComponentMenu("Frontend/Return To Character Screen")]
public class FrontendReturnToCharacterScreen : MonoBehaviour
{
	public bool requestCharacterScreen = true;
	/// <summary>
	/// Wraps the public field, so the inspector value and code see the same flag.
	/// </summary>
	public bool RequestCharacterScreen
	{
		get{ return requestCharacterScreen; }
		set{ requestCharacterScreen = value; }
	}
	public NeededAction[] onSuccess = new NeededAction[0];
	public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();
	
	private void Start()
	{
		delay.Reset();
	}

	private void Update()
	{
		if( delay.IsTriggered() )
			Trigger();
		
		foreach( NeededAction a in onSuccess )
		{
			if( a.delay.IsTriggered() )
				a.Trigger();
		}
		
	}
	
	private void OnClick()
	{		
		delay.Set();
		
		foreach( NeededAction a in onSuccess )
		{
			a.delay.Set();
		}
	}
	
	private void Trigger()
	{	
		// If the level timer is paused, the game is unpaused before the level manager returns to
		// the character screen.
		if (SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel)
			SingletonBehaviour<LevelManager>.Instance.SetPaused(false);
		SingletonBehaviour<LevelManager>.Instance.ReturnToCharacterScreen();
		delay.Reset();
	}

}
