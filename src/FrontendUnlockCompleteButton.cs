/*
 * Clicking arms the delay. When it triggers, Update tells the reward mediator that the
 * tower-unlock panel is done and resets the delay, so each click acts once.
 */
using UnityEngine;

public class FrontendUnlockCompleteButton : MonoBehaviour 
{
	private FrontendRewardMediator myMediator;
	public FrontendDelayTrigger delay;
	
	void Start () 
    {
		delay.Reset();
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
    }

    void Update()
    {
		if(delay.IsTriggered()) Trigger();
    }

	void OnClick () 
	{		
		delay.Set();
	}
	
	void Trigger()
	{
		myMediator.OnTowerUnlockPanelDone();
		
		delay.Reset();
	}
}
