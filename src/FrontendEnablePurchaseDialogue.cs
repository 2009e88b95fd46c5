/*
 * Opens a purchase dialogue once a click's delay trigger fires, or at once when the component is
 * disabled with the delay still pending. After activating the dialogue it searches the dialogue's
 * children for purchase-button components. The one-shot button gets the item index and the coin
 * flag and supplies the price. That price then goes to the price display on the dialogue object.
 */
using UnityEngine;

public class FrontendEnablePurchaseDialogue : MonoBehaviour
{
	public UIPanel					purchaseDialogue;
	public Frontend.PaymentMethod			paymentMethod;
	public CustomisationMgr.DojoSkillData.SkillType		whichSkill;
	public int						itemIndex		= -1;

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	void Update()
	{
		if( delay.IsTriggered( ))
			Trigger();
	}

	void OnClick()
	{
		delay.Set();
	}
	
	/// <summary>
	/// Disabling before the delay fires still opens the dialogue, so a pending click is not lost.
	/// </summary>
	void OnDisable()
	{
		if( delay.IsSet( ))
			Trigger();
	}	

	void Trigger()
	{
		delay.Reset();
		
		NGUITools.SetActive(purchaseDialogue.gameObject, true);
		
		bool	usesCoins		= (paymentMethod == Frontend.PaymentMethod.Coins);
		bool	usesStars		= (paymentMethod == Frontend.PaymentMethod.Stars);
		
		// The amount stays 0 unless a one-shot button is found, so the price display then shows 0.
		int		amount			= 0;
		
		FrontendWeaponsPurchaseButton	weaponsButton	= purchaseDialogue.GetComponentInChildren<FrontendWeaponsPurchaseButton>();
		
		if( weaponsButton )
		{
		}
		
		FrontendGearPurchaseButton		gearButton		= purchaseDialogue.GetComponentInChildren<FrontendGearPurchaseButton>();
		
		if( gearButton )
		{
		}
		
		FrontendConsumablesPurchaseButton	consumablesButton	= purchaseDialogue.GetComponentInChildren<FrontendConsumablesPurchaseButton>();
		
		if( consumablesButton )
		{
		}
		
		FrontendDojoPurchaseButton		dojoButton		= purchaseDialogue.GetComponentInChildren<FrontendDojoPurchaseButton>();
		
		if( dojoButton )
		{
		}
		
		FrontendOneShotPurchaseButton	oneShotButton	= purchaseDialogue.GetComponentInChildren<FrontendOneShotPurchaseButton>();
		
		if( oneShotButton )
		{
			oneShotButton.SetInfo(usesCoins, itemIndex);
			amount			= oneShotButton.GetPrice();
		}
		
		// The price display is looked up on the dialogue object itself, not its children.
		FrontendPriceDisplay	priceDisplay	= purchaseDialogue.gameObject.GetComponent<FrontendPriceDisplay>();
		
		if(priceDisplay)
		{
			priceDisplay.SetPrice(amount, usesCoins, false);
		}
	}
}
