/*
 * Selector cell for one weapon type: it stores the weapon tag, a display name and a coming-soon
 * flag set by the selection populator. A click passes the tag to the mediator.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("Frontend/Weapons Selector Button")]
public class FrontendWeaponsSelectorButton : MonoBehaviour, IFrontendSelectorButton
{
	public FrontendWeaponsMediator mediator = null;

    /// <summary>
    /// Set by SetWeaponName; GetWeaponName and GetUniqueTag both return it.
    /// </summary>
    string uniqueTag = null;
	public string displayName = null;
	public bool isComingSoon = false;

	public void SetWeaponName( string weaponName )
	{
		uniqueTag = weaponName;
	}
	
	public string GetWeaponName()
	{
		return uniqueTag;
	}

    public string GetUniqueTag()
    {
        return uniqueTag;
    }
	
	void Start ()
	{
		
	}
	void Update ()
	{
	}
	
	void OnClick() 
	{
		// Needs mediator to be assigned; the selection populator sets it when it creates the
		// button.
		mediator.OnSelectorButtonClick( uniqueTag );
	}
}
