/*
 * Sends a click to the weapons mediator as a selector-button click for the weapon name given to
 * SetTargetWeapon, unless that name is still empty.
 */
using UnityEngine;

public class FrontendWeaponsMoveToWeaponButton : MonoBehaviour 
{
	string targetWeapon = string.Empty;

	public void SetTargetWeapon( string inTargetWeapon )
	{
		targetWeapon = inTargetWeapon;
	}

	void OnClick() 
	{
		if( targetWeapon != string.Empty )
		{
			FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
			mediator.OnSelectorButtonClick( targetWeapon );
		}
	}
}
