/*
 * Runs a purchase for its linked item after a delay. OnClick arms the delay, and Update fires
 * Trigger once it elapses. OnDisable fires any pending click at once, so a purchase is not dropped
 * when the button is hidden. DoPurchase charges the player in the item's currency, then asks the
 * item to Buy, and plays success or failure feedback. Start must have run and item must be set, by
 * FrontendItem.SetItemIndex, before a trigger.
 */
using UnityEngine;

public class FrontendPurchaseButton : MonoBehaviour
{
	protected CustomisationMapData mData;

	protected CustomisationPlayer player;

	public ParticleSystem purchaseEffect;

	public AudioClip purchaseSuccessAudio;

	public AudioClip purchaseFailureAudio;

	public float purchaseSoundDelay;

	public float volume = 1f;

	public float pitch = 1f;

	public PlayMakerFSM fsm;

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	public FrontendItem item { private get; set; }

	private void Start()
	{
		mData = CustomisationMapData.GetPersistentInstance();
		player = CustomisationPlayer.GetPersistentInstance();
	}

	private void Update()
	{
		if (delay.IsTriggered())
		{
			Trigger();
		}
	}

	public void OnClick()
	{
		delay.Set();
	}

	private void OnDisable()
	{
		if (delay.IsSet())
		{
			Trigger();
		}
	}

	private void OnSuccess()
	{
		if (purchaseSuccessAudio != null)
		{
			NGUITools.PlaySound(purchaseSuccessAudio, volume, pitch);
		}
		if (purchaseEffect != null)
		{
			FrontendUtils.PlayParticleEffect(purchaseEffect);
		}
	}

	private void OnFailure()
	{
		if (purchaseFailureAudio != null)
		{
			NGUITools.PlaySound(purchaseFailureAudio, volume, pitch);
		}
		// Currency 0 shows the coin failure panel and 1 the gold panel; 2 and other values play
		// only the sound.
		switch (item.TypeOfCurrency)
		{
		case 0:
			FrontendCoinFailurePanel.Display();
			break;
		case 1:
			FrontendGoldFailurePanel.Display();
			break;
		case 2:
			break;
		}
	}

	private void Trigger()
	{
		// Resetting first disarms the delay, so Update and OnDisable cannot both fire for one
		// click.
		delay.Reset();
		if (item.IsPurchasable)
		{
			bool purchased = DoPurchase();
			// The state machine hears only of full success, meaning paid and bought; failures are
			// shown through OnFailure.
			if (purchased && fsm != null)
			{
				fsm.Fsm.Event("OnPurchaseSucceeded");
			}
		}
	}

	protected bool DoPurchase()
	{
		if (!item.IsPurchasable)
		{
			return false;
		}
		bool paid = false;
		switch (item.TypeOfCurrency)
		{
		case 0:
			// Price is truncated to an int, so 4.99 is charged as 4. Currency 0 passes true and
			// currency 1 passes false as the second argument.
			paid = player.AttemptPurchase((int)item.Price, true, false);
			break;
		case 1:
			paid = player.AttemptPurchase((int)item.Price, false, false);
			break;
		// Currency 2 and unknown currencies leave paid false and end in OnFailure without
		// charging.
		case 2:
			break;
		default:
			paid = false;
			break;
		}
		if (paid)
		{
			bool bought = item.Buy();
			if (bought)
			{
				OnSuccess();
				return true;
			}
			OnFailure();
			return false;
		}
		OnFailure();
		return false;
	}
}
