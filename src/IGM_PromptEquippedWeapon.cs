/*
 * Prompts the weapons mediator with the player's equipped weapon, returning false when no
 * CustomisationCentral object is in the scene.
 */
using UnityEngine;

public class IGM_PromptEquippedWeapon : IGMActionEvent
{
    public IGM_PromptEquippedWeapon() {}
    public override bool Execute()
    {
        const string SCustomisationCentralName = "CustomisationCentral";

        var oCustomisationCentral = GameObject.Find(SCustomisationCentralName);

        if (!oCustomisationCentral)
        {
            return false;
        }

        var oCustomisationPlayer = CustomisationPlayer.GetPersistentInstance();
        var oWeaponsMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();

        // Shifts the stored level down by one, clamped at zero: 3 gives 2, while 0 or 1 both give
        // 0.
        int nConfigLevel = Mathf.Max(0, oCustomisationPlayer.GetEquippedWeaponConfigLevel() - 1);

        oWeaponsMediator.PromptItem(oCustomisationPlayer.GetEquippedWeaponTag(), nConfigLevel, false);

        return true;
    }
}
