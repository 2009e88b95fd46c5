// Description: Script on HUD that renders how many tags the player has left during selection mode.

using UnityEngine;

/// <summary>
/// Shows one asterisk per tag left while selection mode is active; nothing otherwise.
/// </summary>
public class HUDWeaponTagAvailable : MonoBehaviour {
	
	public UILabel TagLabel;
	WeaponSelectionMode weaponMode;
	
	void Start () {
		// Found once in Start; a mode object created later is never picked up.
		weaponMode = FindObjectOfType(typeof(WeaponSelectionMode)) as WeaponSelectionMode;
	}
	
	// Update is called once per frame
	void Update () {
		
		// kill if we dont have one.
		if(weaponMode == null)
		{ return; }
		
		// safety check.
		if(TagLabel == null)
		{ return; }
		
		if(weaponMode.Active)
		{
			int headsToShow = weaponMode.TagCountLeft;
			TagLabel.text = string.Empty;
			// A count of zero or below leaves the label empty.
			for(;headsToShow > 0; headsToShow--)
			{
				TagLabel.text += '*';
			}
		}
		else
		{
			TagLabel.text = "";
		}
	}
}
