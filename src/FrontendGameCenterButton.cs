/*
 * Hides its own game object at start. A click arms a delay, which is reset at once when instant,
 * or when it fires or the object is disabled, with no other action.
 */
using UnityEngine;

public class FrontendGameCenterButton : MonoBehaviour
{
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	void Start()
	{
		delay.Reset();

		NGUITools.SetActiveSelf(gameObject, false);
	}

	void Update()
	{
		if( delay.IsTriggered( ))
			Trigger();
	}
	
	void OnClick()
	{
		delay.Set();
		
		if( delay.IsInstant( ))
			Trigger();
	}

	void Trigger()
	{
		delay.Reset();	
	}

	void OnDisable()
	{
		if( delay.IsSet( ))
			Trigger();
	}	
}
