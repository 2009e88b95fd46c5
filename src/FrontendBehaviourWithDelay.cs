/*
 * Base for click-delayed behaviours. Subclasses implement Trigger and can hook InnerStart and
 * InnerUpdate. A click arms the delay and fires at once if it is instant; otherwise Update fires
 * it when it triggers. The delay is reset after Trigger runs, and there is no OnDisable handling.
 */
using UnityEngine;

public abstract class FrontendBehaviourWithDelay : MonoBehaviour 
{
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
	protected abstract void Trigger();
	
	void Start()
	{
		delay.Reset();
		InnerStart();
	}
	
	void Update()
	{
		// InnerUpdate runs every frame, before the delay check.
		InnerUpdate();
		if( delay.IsTriggered() )
		{
			InternalTrigger();
		}
	}
	
	void OnClick()
	{
		delay.Set();
		
		if( delay.IsInstant() )
		{
			InternalTrigger();
		}
	}
	
	private void InternalTrigger()
	{
		Trigger();
		delay.Reset();
	}
	
	protected virtual void InnerStart() { }
	protected virtual void InnerUpdate() { }
}
