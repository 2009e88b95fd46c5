/*
 * Tells the reward mediator, found in Start, that the level-up panel is done, once the delay armed
 * by a click fires.
 */
using UnityEngine;
using System.Timers;

public class FrontendRewardLevelUpButton : MonoBehaviour
{
	private FrontendRewardMediator myMediator;
	public FrontendDelayTrigger delay ;
	
	public bool ShouldDoMediatorNotification{ get; set; }
	
	private void Start()
	{
		delay.Reset();
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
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
		// The mediator is told only while ShouldDoMediatorNotification is false, which is its
		// default.
		if(!ShouldDoMediatorNotification)
			myMediator.OnLevelUpPanelDone();
		
		delay.Reset();
	}

}
