/*
 * Click-armed delay whose Trigger only resets the delay, plus an IsIpod4 property that always
 * returns false.
 */
using UnityEngine;

public class FrontendDeviceCheck : MonoBehaviour
{
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	public bool IsIpod4
	{
		get
		{
			return false;
		}
	}

	void Start()
	{
		delay.Reset();
	}
	
	void Update()
	{
		if( delay.IsTriggered() )
		{
			Trigger();
		}
	}
	
	void OnClick()
	{
		delay.Set();
		// A zero or negative delay time resets at once instead of waiting for Update.
		if( delay.IsInstant() )
		{
			Trigger();
		}
	}

	void Trigger()
	{
		delay.Reset();
	}

	void OnDisable()
	{
		if( delay.IsSet() )
		{
			Trigger();
		}
	}

}
