/*
 * Sends OnClick to the scene's Button_Invite_Friends object, as a click would, and returns false
 * when that object isn't found.
 */
using UnityEngine;

public class IGM_PromptInviteFriendsPanel : IGMActionEvent
{
    public IGM_PromptInviteFriendsPanel() {}

    public override bool Execute()
    {
        GameObject inviteFriendsButtonObject = GameObject.Find("Button_Invite_Friends");

        if (inviteFriendsButtonObject != null)
        {
            inviteFriendsButtonObject.SendMessage("OnClick");
            return true;
        }

        return false;
    }
}
