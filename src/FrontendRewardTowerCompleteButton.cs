/*
 * Uses a delay trigger to notify the reward mediator that the tower-complete panel is done. A
 * click arms the delay, Update polls it, and when it fires the mediator is told and the delay
 * reset. Start resets the delay so an earlier set state can't fire.
 */
using UnityEngine;

public class FrontendRewardTowerCompleteButton : MonoBehaviour 
{
	private FrontendRewardMediator myMediator = null;
	public FrontendDelayTrigger delay = null;
	
	private void Start()
	{
		delay.Reset();
		
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
	}
	
	private void Update()
	{
		if(delay.IsTriggered())
		{
			Trigger();
		}
	}
	
	private void OnClick()
	{
		delay.Set();				
	}
	
	private void Trigger()
	{
		myMediator.OnTowerCompletePanelDone();
		delay.Reset();
	}
}
