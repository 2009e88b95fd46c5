/*
 * Triggers the Button_SignInToFacebook object's OnClick through SendMessage, returning false when
 * that object isn't in the scene.
 */
using UnityEngine;

public class IGM_PromptLoginToFacebook : IGMActionEvent
{
    public IGM_PromptLoginToFacebook() {}

    public override bool Execute()
    {
        var button = GameObject.Find("Button_SignInToFacebook");

        if (button != null)
        {
            button.SendMessage("OnClick");
            return true;
        }

        return false;
    }
}
