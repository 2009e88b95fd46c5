/*
 * On click, enables, disables or toggles each listed GameObject through NGUITools, either at once
 * when the delay is instant or when the delay fires in Update. A pending delayed click is run when
 * this component is disabled.
 */
using System;
using UnityEngine;

[AddComponentMenu("Frontend/Arbitary Enabling")]
public class FrontendArbitaryEnabler : MonoBehaviour
{		
	public enum Action
	{
		Enable,
		Disable,
		Toggle		
	}
	
	[Serializable]
	public class EnablableThing
	{
		public GameObject stateChanger;
		public Action action;
	}
	
	public EnablableThing[] stateChangers;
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
		
		// Nothing changes unless this component's enabled flag is set at the moment Trigger runs.
		if( enabled == true ) // we don't want disabled buttons
		{
			foreach( EnablableThing et in stateChangers )
			{
				// Empty array slots and entries without a target are skipped, so a partly filled
				// inspector list still works.
				if( et == null || et.stateChanger == null ) 
				{ 
					continue; 
				}
				
				// Read before any change, so Toggle flips from the state the object had when the
				// click fired.
				bool currentState = NGUITools.GetActive( et.stateChanger ); 
				if( et.action == Action.Enable )
				{
					NGUITools.SetActiveSelf( et.stateChanger, true );
				}
				else if( et.action == Action.Disable )
				{
					NGUITools.SetActiveSelf( et.stateChanger, false );
				}
				else if( et.action == Action.Toggle )
				{
					NGUITools.SetActiveSelf( et.stateChanger, !currentState );
				}
			}
		}
	}
}
