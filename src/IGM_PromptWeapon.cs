/*
 * Shows a weapon at a given level in the weapons customisation screen, optionally discounting its
 * coin and gold prices first.
 */
using UnityEngine;

// Prompt a weapon in the weapon section for customization
public class IGM_PromptWeapon : IGMActionEvent {
    public string weaponUniqueID;
    public int weaponLevel;
    public float coinsDiscount;
    public float goldDiscount;
	public override bool Execute () { 
		GameObject ccGo = GameObject.Find("CustomisationCentral");
		if(!ccGo) return false;

		FrontendWeaponsMediator fwm = FrontendWeaponsMediator.GetFromCustomisationCentral();
		
		// Discounts go through only when either is nonzero, and always before PromptItem is
		// called.
		if(coinsDiscount != 0 || goldDiscount != 0) 
		fwm.ApplyDiscount(weaponUniqueID, weaponLevel, coinsDiscount, goldDiscount);
		
		fwm.PromptItem(weaponUniqueID, weaponLevel, false);
		
		return true;
	}
}
