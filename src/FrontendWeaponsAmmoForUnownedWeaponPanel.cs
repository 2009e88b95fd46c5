using UnityEngine;

// Owns the popup saying that you need to buy the weapon to get ammo for it
public class FrontendWeaponsAmmoForUnownedWeaponPanel : MonoBehaviour 
{
	void Start () 
	{
        var mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        // Registers itself with the mediator once, at Start.
        mediator.Register(this);
	 }

    public void FirePanel(string weaponName)
    {
        var uiTween = GetComponent<UITweener>();
        // Plays the popup's tween forward, then points the move button at the weapon.
        uiTween.Play(true);

        var moveButton = GetComponentInChildren<FrontendWeaponsMoveToWeaponButton>();
        // Expects a FrontendWeaponsMoveToWeaponButton somewhere in the children.
        moveButton.SetTargetWeapon(weaponName);
    }
}
