/*
 * Shows the equipped weapon's name, target count and ammo. Update polls the ammo and target-count
 * modifier each frame and redraws only when either changed since the last frame. With no weapon
 * equipped the object is deactivated, and because inactive objects get no Update, it stays hidden
 * until something else reactivates it.
 */
using UnityEngine;

public class FrontendOneShotWeaponInfo : MonoBehaviour {
	
	private CustomisationPlayer player;
	/// <summary>
	/// Starts at 0, so the first Update redraws if either live value is non-zero.
	/// </summary>
	private int ammoCount;
	private int weaponTargetCount;
	
	void Start () {
		player = CustomisationPlayer.GetPersistentInstance();
		RefreshDisplay();
	}
	
	void Update () {
		if (player != null)
		{
			//Update the panel when the data changes
			int tempAmmoCount = player.GetEquippedWeaponAmmo();
			int tempTargetCount = player.GetDisplayWeaponTargetCountModifier();
			
			if ( tempAmmoCount != ammoCount || tempTargetCount != weaponTargetCount )
			{
				RefreshDisplay();
			}

			ammoCount = tempAmmoCount;
			weaponTargetCount = tempTargetCount;
		}
	}
	
	private void RefreshDisplay()
	{
		if ( !player.HasEquippedWeapon() ) {
			gameObject.SetActive(false);
		} else  {
			var weaponType = player.GetEquippedWeaponStats();

			//Set the label
			var label = transform.FindChild("Label_WEAPON_NAME");
			// Each child label is optional; missing ones are skipped.
			if ( label != null ) {
				var labelText = label.gameObject.GetComponent<UILabel>();
				labelText.text = Localization.instance.Get(player.GetEquippedWeaponLocalisationKey());
				labelText.MarkAsChanged();
			}
			
			//Do the target count
		    var targetCount = transform.FindChild( "TargetCount" );
			if (targetCount != null) {
				var targetCountLabel = targetCount.FindChild("Label_AMOUNT");
				if (targetCountLabel != null) {
					var targetCountText = targetCountLabel.gameObject.GetComponent<UILabel>();
					// Example: tagCount 3 with a modifier of 2 gives 3 followed by + 2 in green
					// markup; a zero modifier shows just 3.
					targetCountText.text = weaponType.tagCount.ToString();
						
					if (player.GetDisplayWeaponTargetCountModifier() != 0)
					{
						targetCountText.text = targetCountText.text + "[00FF00] + " + player.GetDisplayWeaponTargetCountModifier().ToString();
					}
					
					targetCountText.MarkAsChanged();
				}
			}

			//Do the ammo count
			var ammo = transform.FindChild("Ammo");
			if (ammo != null) {
				var ammoCountLabel = ammo.FindChild("Label_AMOUNT");
				
				var weaponAmmoCount = player.GetEquippedWeaponAmmo();
				var weaponMaxClip = player.GetEquippedWeaponStats().maxClip;
				
				if (ammoCountLabel != null) {
					var ammoCountText = ammoCountLabel.gameObject.GetComponent<UILabel>();
					ammoCountText.text = FrontendUtils.FormatAmmoCount( weaponAmmoCount, weaponMaxClip );
					ammoCountText.MarkAsChanged();
				}
			}
		}
	}
}
