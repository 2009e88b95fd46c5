/*
 * Runs a gear purchase through the shared gear mediator after a click and a configurable delay.
 * OnClick only arms the delay; Update fires Trigger once the delay elapses, and OnDisable fires it
 * at once if it is still pending. Trigger asks the mediator to buy with this button's payment
 * method. It then plays success or failure audio and, on failure, shows a coin or gold failure
 * panel.
 */
using UnityEngine;

public class FrontendGearPurchaseButton : MonoBehaviour
{
	public AudioClip purchaseSuccessAudio;

	public AudioClip purchaseFailureAudio;

	public AudioClip purchaseClothingAudio;

	public AudioClip purchaseTattooAudio;

	public AudioClip purchaseAccessoryAudio;

	public float volume = 1f;

	public float pitch = 1f;

	public Frontend.PaymentMethod paymentMethod = Frontend.PaymentMethod.Coins;

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	public float contextSpecificSoundDelay;

	private CustomisationPlayer.GearType justBoughtGearType;

	private void Update()
	{
		if (this.delay.IsTriggered())
		{
			this.Trigger();
		}
	}

	private void OnClick()
	{
		this.delay.Set();
	}

	private void OnDisable()
	{
		if (this.delay.IsSet())
		{
			this.Trigger();
		}
	}

	private void Trigger()
	{
		// The delay is reset first so a pending purchase fires only once, whether Trigger was
		// reached from Update or from OnDisable.
		this.delay.Reset();
		FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
		if (gearMediator.RequestPurchase(this.paymentMethod == Frontend.PaymentMethod.Coins, this.paymentMethod == Frontend.PaymentMethod.Stars))
		{
			if (this.purchaseSuccessAudio != null)
			{
				NGUITools.PlaySound(this.purchaseSuccessAudio, this.volume, this.pitch);
				// The gear type is captured now because the follow-up sound plays later, after
				// contextSpecificSoundDelay seconds. That extra sound is only scheduled when
				// success audio is assigned.
				this.justBoughtGearType = gearMediator.GetCurrentGearType();
				base.Invoke("PlayGearSpecificSound", this.contextSpecificSoundDelay);
			}
		}
		else
		{
			if (this.purchaseFailureAudio != null)
			{
				NGUITools.PlaySound(this.purchaseFailureAudio, this.volume, this.pitch);
			}
			if (this.paymentMethod == Frontend.PaymentMethod.Coins)
			{
				FrontendCoinFailurePanel.Display();
			}
			else
			{
				FrontendGoldFailurePanel.Display();
			}
		}
	}

	private void PlayGearSpecificSound()
	{
		switch (this.justBoughtGearType)
		{
		case CustomisationPlayer.GearType.Accessories:
			FrontendUtils.PlayAdditionalOneShotSound(this.purchaseAccessoryAudio);
			break;
		case CustomisationPlayer.GearType.Clothing:
			FrontendUtils.PlayAdditionalOneShotSound(this.purchaseClothingAudio);
			break;
		case CustomisationPlayer.GearType.Tattoos:
			FrontendUtils.PlayAdditionalOneShotSound(this.purchaseTattooAudio);
			break;
		}
	}
}
