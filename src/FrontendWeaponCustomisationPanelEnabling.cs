using UnityEngine;

// Callback for backing behind the weapon-customisation panel.
[AddComponentMenu("Frontend/Weapon Customisation Panel Enabling")]
public class FrontendWeaponCustomisationPanelEnabling : FrontendPanelEnabling
{
    FrontendWeaponsMediator myMediator;

    protected override void Start()
    {
        base.Start();
        // The mediator is fetched after the base Start has run.
        myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
    }

    // For when you can't customise at all.
    protected override void OnClick()
    {
        // For non-customisable items the click is swallowed and the base enabling never runs.
        if (myMediator.IsCurrentSelectedItemCustomisable())
        {
            // Animation for enabling, equipping and the customisation back
            // all for actual customising (if the weapon is customisable).
            base.OnClick();
        }
    }
}
