/*
 * Buys a weapon item when clicked, after a delay. A click arms the FrontendDelayTrigger, and
 * Update or OnDisable fires the purchase through the mediator. The result chooses a success or
 * failure sound. On success, a queued tutorial object gets a click message. On a shortfall of
 * coins or gold, the matching failure panel is shown.
 */
using UnityEngine;

public class FrontendWeaponsPurchaseButton : MonoBehaviour, IFrontendPurchaseButton
{
	public AudioClip purchaseSuccessAudio;
	public AudioClip purchaseFailureAudio;
	public float volume = 1.0f;
	public float pitch = 1.0f;
	public float equipSoundDelay = 0.0f;
	public Frontend.PaymentMethod paymentMethod = Frontend.PaymentMethod.Coins;
	public FrontendDelayTrigger delay;

	GameObject onPurchaseCompleteTutorial = null;
	/// <summary>
	/// Stays -1 until SetItemIndex is called; it is passed to RequestPurchase as is.
	/// </summary>
	int itemIndex = -1;

	public void SetItemIndex( int inItemIndex )
	{
		itemIndex = inItemIndex;
	}

	void Update()
	{
		if ( delay.IsTriggered() )
		{
			Trigger();
		}
	}    

	void OnClick()
	{
		// A click only arms the delay; the purchase waits for Update to see the delay triggered.
		delay.Set();
	}
	
	void OnDisable()
	{
		// If the button is disabled while a purchase is still pending, the purchase fires at once
		// so the click is not lost.
		if ( delay.IsSet() )
		{
			Trigger();
		}
	}
	
	void Trigger()
	{
		// Resetting first stops Update from firing the same purchase again.
		delay.Reset();

		FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		// The first flag is true only for Coins and the fourth only for Stars; the item index and
		// equip sound delay are passed on unchanged.
		FrontendWeaponsMediator.PurchaseResult pr = mediator.RequestPurchase( paymentMethod == Frontend.PaymentMethod.Coins, itemIndex, equipSoundDelay, (paymentMethod == Frontend.PaymentMethod.Stars), false );
		if( pr == FrontendWeaponsMediator.PurchaseResult.Success )
		{
			if( purchaseSuccessAudio != null )
			{
				NGUITools.PlaySound( purchaseSuccessAudio, volume, pitch);
			}

			// Send any message we have to spawn our tutorial.
			if( onPurchaseCompleteTutorial != null )
			{
				// Sends the tutorial object an OnClick message, as if it had been clicked.
				onPurchaseCompleteTutorial.SendMessage("OnClick");
			}
		}
		else
		{
			if( purchaseFailureAudio != null )
			{
				NGUITools.PlaySound( purchaseFailureAudio, volume, pitch );
			}

			if( pr == FrontendWeaponsMediator.PurchaseResult.Fail_NotEnoughCash )
			{
				// Coins gets the coin failure panel; any other payment method gets the gold
				// failure panel.
				if( paymentMethod == Frontend.PaymentMethod.Coins )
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

	public void SetPaymentMethod(Frontend.PaymentMethod inPaymentMethod)
	{
		paymentMethod = inPaymentMethod;
	}

	public void QueueWeaponPurchaseTutorialFinish( GameObject onPurchaseTutorialFinish )
	{
		if( onPurchaseCompleteTutorial != null )
		{
			Analytics.LogWarning("FrontendWeaponsPurchaseButton.QueueWeaponPurchaseTutorialFinish(): Overridding an existing onPurchaseCompleteTutorial Object. This may be a bug.");
		}
		// A second call replaces the first object, after a warning.
		onPurchaseCompleteTutorial = onPurchaseTutorialFinish;
	}
}
