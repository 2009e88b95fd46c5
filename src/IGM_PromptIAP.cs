/*
 * An action that sends OnClick to the To_Funds_Root object, and returns false when it is missing.
 */
using UnityEngine;

public class IGM_PromptIAP: IGMActionEvent
{
	public IGM_PromptIAP(){}
		
	public override bool Execute()
	{
		GameObject buddy = GameObject.Find("To_Funds_Root");
		
		if(buddy)
		{
			buddy.SendMessage("OnClick");
			return true;
		}
		
		return false;
	}
}
