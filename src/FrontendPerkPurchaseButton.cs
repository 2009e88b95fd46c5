/*
 * Applies a bought consumable to the player. Ammo goes to AcceptWeaponAmmo for the equipped weapon
 * level with 1 and its maxClip, and the purchase sound is scheduled after purchaseSoundDelay.
 * Other effects go to AcceptBoughtConsumable.
 */
using UnityEngine;

public abstract class FrontendPerkPurchaseButton : FrontendBasePerkPurchaseButton
{
	protected override void ApplyPurchase(CustomisationMgr.ConsumableType consumableType, ref bool success)
	{
		if (GetGroup().effect == CustomisationMgr.ConsumedEffect.Ammo)
		{
			int currentAmmo = player.GetEquippedWeaponAmmo();
			int maxClip = player.GetEquippedWeaponStats().maxClip;					
			success = player.AcceptWeaponAmmo(consumableType.weaponName, player.GetEquippedWeaponLevel(), 1, maxClip);
			
			Invoke( "PlayPurchaseAmmoSound", purchaseSoundDelay );
		}
		else
		{
			success = player.AcceptBoughtConsumable(GetGroup().effect, consumableType);
		}
	}
}
