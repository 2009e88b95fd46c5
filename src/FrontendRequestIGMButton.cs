using UnityEngine;
using System.Timers;

/// <summary>
/// I am a button that can request an appearance of our IGM when the floor is complete
/// </summary>
public class FrontendRequestIGMButton : MonoBehaviour
{
	public FrontendDelayTrigger delay ;
	
	public float igmDelay = 0.0f;
	public bool forEndless = false;
	
	private void Update()
	{
		if( delay.IsTriggered() )
			Trigger();
	}
	
	private void OnClick()
	{		
		delay.Set();
	}
	
	/// <summary>
	/// A pending request is sent right away if the button is disabled before the delay runs out, so
	/// it is never lost.
	/// </summary>
	private void OnDisable()
	{
		if( delay.IsSet())
			Trigger();
	}
	
	private void Trigger()
	{
		delay.Reset();		
		IGMManager myManager = IGMManager.GetFromInGameMessaging();
		if( myManager != null )
		{
			// Overwrites the inspector value with the latest level's own endless flag before each
			// request.
			forEndless = SingletonBehaviour<LevelManager>.Instance.LatestLevel.IsEndless;
			myManager.RequestFloorCompleteIGM( igmDelay, forEndless );
		}
	}
}
