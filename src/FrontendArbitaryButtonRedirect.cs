/*
 * Forwards a click to another GameObject by sending it OnClick. This happens at once when the
 * delay is instant, otherwise from Update. Disabling while a delayed click is pending sends it
 * straight away.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Arbitary Button Redirect")]
public class FrontendArbitaryButtonRedirect : MonoBehaviour {

	private bool infiniteLoopGuard = false;
	
	public GameObject redirectTarget;
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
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
		
		if( delay.IsInstant() )
		{
			Trigger();
		}		
	}
	
	private void Trigger()
	{
		delay.Reset();
		infiniteLoopGuard = true;
	
		if( redirectTarget != null )
		{
			// SendMessage calls OnClick on each component of the target that defines it.
			redirectTarget.SendMessage( "OnClick" );
		}
		infiniteLoopGuard = false;
	}

	private void OnDisable()
	{
		if( delay.IsSet() ) 
		{ 
			Trigger(); 
		}
	}

}
