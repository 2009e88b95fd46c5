/*
 * Each frame, fills this object's UISprite with the share of MaxAmmo that the mediator reports for
 * the weapon named through SetWeaponName; Start must run first to fetch the mediator and sprite.
 */
using UnityEngine;

public class FrontendWeaponAmmoBar : MonoBehaviour 
{
    // Ammo Count is constant in the weapon customisation panel...
    public int MaxAmmo = 10;

    private FrontendWeaponsMediator m_Mediator = null;
    private UISprite m_FilledSprite = null;

    string m_weaponName = string.Empty;

    public void SetWeaponName(string weaponName)
    {
        m_weaponName = weaponName;
    }

    void Start()
    {
        m_Mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        m_FilledSprite = GetComponent<UISprite>();
    }

    void Update()
    {
        int ammo = m_Mediator.GetWeaponAmmo(m_weaponName, 0);
        // A reported -1 is shown as a full bar.
        if (ammo == -1)
        {
            ammo = MaxAmmo;
        }

        // With MaxAmmo 10 and ammo 4, the fill is 0.4.
        m_FilledSprite.fillAmount = (float)ammo / (float)MaxAmmo;
    }
}
