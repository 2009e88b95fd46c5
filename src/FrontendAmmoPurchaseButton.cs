/*
 * UI button that buys an item through FrontendWeaponsMediator after a click delay. SetInfo chooses
 * the item and the currency. A click arms the delay, Update runs the purchase once the delay
 * fires, and disabling while armed runs it immediately. Success plays the success sound; failure
 * plays the failure sound and, when cash is short, opens the coin or gold panel.
 */
using UnityEngine;

public class FrontendAmmoPurchaseButton : MonoBehaviour {
	public FrontendWeaponsMediator mediator;	
	public AudioClip purchaseSuccessAudio;
	public AudioClip purchaseFailureAudio;
	public float equipSoundDelay;
	public FrontendDelayTrigger delay;
	
	private bool isCoins = false;
	private bool isStars = false;
	private int itemIndex = -1;
	public  float volume = 1.0f;
	public  float pitch  = 1.0f;

	public void SetInfo(bool payWithCoins, int inItemIndex, bool payWithStars = false)
	{
		isCoins = payWithCoins;
		itemIndex = inItemIndex;
		isStars = payWithStars;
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
		
		if( delay.IsSet() ) 
		{ 
			Trigger(); 
		}
	}
	
	private void Trigger()
	{
		delay.Reset();
		
		FrontendWeaponsMediator.PurchaseResult purchaseResult = mediator.RequestPurchase( isCoins, itemIndex, equipSoundDelay, isStars, true );
		if( purchaseResult == FrontendWeaponsMediator.PurchaseResult.Success )
		{
			if( purchaseSuccessAudio != null )
			{
				NGUITools.PlaySound( purchaseSuccessAudio , volume , pitch );
			}
		}
		else
		{
			if( purchaseFailureAudio != null )
			{
				NGUITools.PlaySound( purchaseFailureAudio ,volume , pitch );
			}
			
			if( purchaseResult == FrontendWeaponsMediator.PurchaseResult.Fail_NotEnoughCash )
			{
				// Only isCoins picks the panel, so a stars purchase that lacks funds also shows
				// the gold panel.
				if( isCoins )
				{
					FrontendCoinFailurePanel.Display();
				}
				else
				{
					FrontendGoldFailurePanel.Display();
				}
			}
		}
	}
}
