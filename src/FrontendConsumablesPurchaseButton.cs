/*
 * Purchase button for the item index given by SetInfo. A click arms the delay trigger; when it
 * fires in Update, or when the button is disabled while armed, Trigger asks the mediator to buy
 * with the chosen payment method and plays success or failure feedback.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Purchase Consumable Button")]
public class FrontendConsumablesPurchaseButton : MonoBehaviour, IFrontendPurchaseButton
{
	public AudioClip purchaseSuccessAudio;
	public AudioClip purchaseFailureAudio;
	public float purchaseSoundDelay = 0.0f;

	public float volume = 1.0f;
	public float pitch = 1.0f;

	public Frontend.PaymentMethod paymentMethod = Frontend.PaymentMethod.Coins;
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	/// <summary>
	/// Until SetInfo is called the index is -1, which the mediator resolves to no item, so a
	/// purchase returns Failure.
	/// </summary>
	int itemIndex = -1;

	public void SetInfo(int inItemIndex)
	{
		itemIndex = inItemIndex;
	}

	public void SetPaymentMethod(Frontend.PaymentMethod inPaymentMethod)
	{
		paymentMethod = inPaymentMethod;
	}

	void OnSuccess()
	{
		if( purchaseSuccessAudio != null )
		{
			NGUITools.PlaySound(purchaseSuccessAudio,volume,pitch);
		}
	}

	void OnFailure()
	{
		if( purchaseFailureAudio != null )
		{
			NGUITools.PlaySound(purchaseFailureAudio,volume,pitch);
		}

		// Any non-coin method, stars included, shows the gold failure panel.
		if (paymentMethod == Frontend.PaymentMethod.Coins)
		{
			FrontendCoinFailurePanel.Display();
		}
		else
		{
			FrontendGoldFailurePanel.Display();
		}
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

	
	/// <summary>
	/// A pending purchase is carried out immediately rather than lost when the button is hidden.
	/// </summary>
	void OnDisable()
	{
		if( delay.IsSet() )
		{
			Trigger();
		}
	}

	void Trigger()
	{
		// Disarming first keeps Update from firing the same purchase again.
		delay.Reset();


		FrontendConsumablesMediator.PurchaseResult result = FrontendConsumablesMediator.GetFromCustomisationCentral().RequestPurchase(paymentMethod == Frontend.PaymentMethod.Coins, itemIndex, purchaseSoundDelay, paymentMethod == Frontend.PaymentMethod.Stars);
		switch( result )
		{
		case FrontendConsumablesMediator.PurchaseResult.Success:
			OnSuccess();
			break;
		case FrontendConsumablesMediator.PurchaseResult.Failure:
			OnFailure();
			break;
		default:
			break;
		}
	}
}
