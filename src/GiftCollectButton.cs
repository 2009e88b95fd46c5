/*
 * Button that asks FriendTrackerProxy to collect the gift at giftIndex once its click delay fires.
 * giftIndex defaults to 0, and disabling mid-delay does nothing.
 */
using UnityEngine;

public class GiftCollectButton : MonoBehaviour
{
	public FrontendDelayTrigger delay;

    public int giftIndex
    {   get; set;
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
	}
	
	private void OnDisable()
	{
	}
		
	private void Trigger()
	{
		// The request is made before the delay is reset.
		SingletonBehaviour<FriendTrackerProxy>.Instance.RequestGiftCollect( giftIndex );
		delay.Reset();
	}
}
