/*
 * Base for perk purchase buttons. Subclasses supply the price, consumable group and item, plus
 * ApplyPurchase. DoPurchase checks the weapon requirement, charges through
 * CustomisationPlayer.AttemptPurchase, applies the perk, then plays success or failure feedback
 * and submits analytics on success. The player and group fields are used without null checks, so
 * subclasses must fill them before a purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FrontendBasePerkPurchaseButton : MonoBehaviour 
{
	public const int maxWeaponAmmo = 10;
	
	protected List<CustomisationMgr.ConsumableGroup> oneShotPerks;
	protected CustomisationMapData mData;
	protected CustomisationPlayer player;
	
	public ParticleSystem purchaseEffect;	
	public AudioClip purchaseSuccessAudio;
	public AudioClip purchaseFailureAudio;
	public float purchaseSoundDelay;
	public PlayMakerFSM fsm;
	/// <summary>
	/// Together with the ammo effect, this selects the shared analytics ID instead of the item's
	/// own.
	/// </summary>
	public bool IsOneShot;

	protected bool isCoins = false;
	
	public float volume = 1.0f;
	public float pitch  = 1.0f;
	
	// template methods to be implemented by sepcific perk purchase handler
	public abstract int GetPrice();
	protected abstract CustomisationMgr.ConsumableGroup GetGroup();
	protected abstract CustomisationMgr.ConsumableType GetItem();
	protected virtual void CollectAnalytics() {}
	protected virtual void SubmitAnalytics() {}
	/// <summary>
	/// DoPurchase passes success in as false; implementations set it true once the perk has been
	/// applied.
	/// </summary>
	protected abstract void ApplyPurchase(CustomisationMgr.ConsumableType consumableType, ref bool success);
	
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
	private void OnSuccess()
	{
		if( purchaseSuccessAudio != null )
		{
			NGUITools.PlaySound( purchaseSuccessAudio, volume, pitch );
		}
		if( purchaseEffect != null )
		{
			FrontendUtils.PlayParticleEffect( purchaseEffect );
		}
	}
	
	private void OnFailure()
	{
		if( purchaseFailureAudio != null )
		{
			NGUITools.PlaySound( purchaseFailureAudio, volume, pitch );
		}
		
		// Anything not paid with coins shows the gold panel.
		if( isCoins == true )
		{
			FrontendCoinFailurePanel.Display();
		}
		else
		{
			FrontendGoldFailurePanel.Display();
		}
	}	
	
	protected bool DoPurchase()
	{
		
		// Ammo perks are refused without an equipped weapon. This returns false before any charge
		// and without failure feedback.
		if (GetGroup ().effect == CustomisationMgr.ConsumedEffect.Ammo 
			&& !player.HasEquippedWeapon()) {
			return false;		
		}
		
		int purchasePrice = GetPrice(); 
		
		bool purchaseResult = player.AttemptPurchase( purchasePrice, isCoins, false );
		if( purchaseResult )
		{
			CustomisationMgr.ConsumableType consumableType = GetItem();
			bool applySuccess = false;
			ApplyPurchase( consumableType, ref applySuccess);

			if( applySuccess == true )
			{
			    OnSuccess();
				// analytics
				if(GetGroup().effect == CustomisationMgr.ConsumedEffect.Ammo && IsOneShot)
				{
					AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Perk_Any, "PRK_AMMO", 1, isCoins, purchasePrice, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop, false);
				}
				else
				{
					AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Perk_Any, consumableType.swrveID, 1, isCoins, purchasePrice, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop, false);
				}
				return true;
			}
			else
			{
				OnFailure();
				return false;
			}
		}
		else
		{
			// A failed charge gives failure feedback and falls through to the return false below.
			OnFailure();
		}
		return false;
	}
	
	private void PlayPurchaseAmmoSound()
	{
		// The clip is loaded from Resources by path on every call.
		string purchaseAmmoSoundPath = player.GetEquippedWeaponPurchseAudio( true );
		
		Object audio = Resources.Load( purchaseAmmoSoundPath );
		if( audio != null )
		{
			// A loaded asset that is not an AudioClip becomes null here.
			NGUITools.PlaySound( audio as AudioClip );
		}
	}
}
