/*
 * Action that stores a weapon tag and level on the weapons mediator, then sends OnClick to the
 * Button_JumpToWeaponTutorial object if one exists. The fields are set first so they are in place
 * before the click's handlers run, and they stay set when no button is found and false is
 * returned.
 */
using UnityEngine;

public class IGM_PromptWeaponWithTutorial : IGMActionEvent
{
    public string weaponTag;
    public int weaponLevel;
    public override bool Execute()
    {

        GameObject customisationCentral = GameObject.Find("CustomisationCentral");
        if (!customisationCentral)
        {
            return false;
        }

        FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();

        mediator.promptedItem = weaponTag;
        mediator.promptedItemLevel = weaponLevel;
        GameObject jumpButton = GameObject.Find("Button_JumpToWeaponTutorial");

        if (jumpButton != null)
        {
            jumpButton.SendMessage("OnClick");
            return true;
        }
        return false;
    }

}
