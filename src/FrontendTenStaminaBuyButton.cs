/*
 * Buys ten stamina on click. OnClick arms the delay, and Update calls Trigger once the delay
 * reports it has fired. OnDisable calls Trigger at once if the delay is still armed, so a pending
 * purchase is not lost when the object is disabled. Trigger reads the current price and attempts
 * the purchase. On success it adds stamina, reports to analytics and plays the optional effects;
 * on failure it plays failure feedback and opens the coin or gold failure panel to match the
 * currency.
 */
using UnityEngine;

public class FrontendTenStaminaBuyButton : MonoBehaviour 
{
	public AudioClip purchaseSuccessAudio;
	public AudioClip purchaseFailureAudio;
	public AudioClip purchaseAudio;
	
	public float volume = 1.0f;
	public float pitch = 1.0f;

	public float purchaseSoundDelay;

	public PlayMakerFSM fsm;
	
	public ParticleSystem purchaseSuccessFX;

	public FrontendDelayTrigger delay;
	
	void Update()
	{
		if(delay.IsTriggered()) Trigger();
	}

	void OnClick()
	{
		delay.Set();
	}

	void OnDisable()
	{
		if(delay.IsSet()) Trigger();
	}

    void Trigger()
    {
	    // Resetting first means Update will not call Trigger again for the same click.
	    delay.Reset();
		
		CustomisationMapData mapData = CustomisationMapData.GetPersistentInstance();
		CustomisationMapData.Price price = mapData.GetTenStaminaPrice();
		
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		
		if(player.AttemptPurchase(price.GetAmount() ,price.IsCoins() , false))
		{
			SingletonBehaviour<StaminaBridge>.Instance.AddStamina(10);
			AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Supply_Any, mapData.tenStaminaItem.swrveID, 10, price.IsCoins(), price.GetAmount(), AnalyticsAttributes.PurchaseOriginType.OriginType.IGM, false);
			Invoke("PlayPurchaseItemSound", purchaseSoundDelay);
			
			if(purchaseSuccessFX != null)
			{
				FrontendUtils.PlayParticleEffect(purchaseSuccessFX);
			}
			
			if(fsm != null)
			{
				fsm.Fsm.Event("StaminaPurchaseSuccessful");	
			}
			if(purchaseSuccessAudio != null)
			{
				NGUITools.PlaySound(purchaseSuccessAudio , volume , pitch);
			}	
		}
		else
		{
			if(fsm != null)
			{
				fsm.Fsm.Event("StaminaPurchaseFailed");	
			}
			
			if(purchaseFailureAudio != null)
			{
				NGUITools.PlaySound(purchaseFailureAudio , volume , pitch);
			}

			if (price.IsCoins())
			{
				FrontendCoinFailurePanel.Display();
			}
			else
			{
				FrontendGoldFailurePanel.Display();
			}

			
		}
		  
    }
	
	void PlayPurchaseItemSound()
	{
		NGUITools.PlaySound(purchaseAudio);	
	}

}
