/*
 * Clicking arms the delay. When it triggers, Update tells the results resolver, if one is
 * assigned, to stop waiting for the player, then resets the delay so each click acts once.
 */
using UnityEngine;

public class FrontendUnpauseWaitForPlayer : MonoBehaviour 
{
	public FrontendEndlessResultsResolver resultsResolver; 
	public FrontendDelayTrigger delay;
	
	void Start () 
    {
		delay.Reset();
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
		if(resultsResolver != null)
		{
			resultsResolver.StopWaitingForPlayer();
		}
		
		delay.Reset();
	}
}
