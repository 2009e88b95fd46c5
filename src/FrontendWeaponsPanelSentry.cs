/*
 * Passes this panel's enable and disable on to the mediator as weapon-menu activate and
 * deactivate, and clears discounts on menu exit. The mediator field must be assigned before the
 * panel is enabled.
 */
using UnityEngine;

public class FrontendWeaponsPanelSentry : MonoBehaviour 
{
	public FrontendWeaponsMediator mediator = null;
	
	void OnEnable()
	{
		mediator.OnWeaponMenuActivate();
	}
	
	void OnDisable()
	{
		mediator.OnWeaponMenuDeactivate();
	}

	public void DoMenuExit()
	{
		mediator.ClearDiscounts();
	}
}
