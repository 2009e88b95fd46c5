/*
 * Sends OnClick to every GameObject in a list, either at once when the delay is instant or when
 * the delay fires in Update. A pending delayed click runs on disable.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Arbitary Redirect Sequence")]
public class FrontendArbitaryRedirectSequence : MonoBehaviour {
	
	public GameObject[] redirectTargets;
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

	private void OnDisable()
	{
		if( delay.IsSet() ) 
		{ 
			Trigger(); 
		}
	}

	
	private void Trigger()
	{
		delay.Reset();
		
		if( enabled == true ) // we don't want disabled buttons 
		{
			// Targets are messaged in array order and null slots are skipped; each target's
			// OnClick runs before the next target's.
			foreach( GameObject go in redirectTargets )
			{
				if( go != null )
				{
					go.SendMessage( "OnClick" );
				}
			}
		}
	}
}
