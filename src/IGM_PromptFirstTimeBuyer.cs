/*
 * An action that sends OnClick to the object named To_FirstTimeBuyer, and returns false if that
 * object is missing.
 */
using UnityEngine;

public class IGM_PromptFirstTimeBuyer : IGMActionEvent
{
	public IGM_PromptFirstTimeBuyer(){}
		
	public override bool Execute()
	{
		GameObject buddy = GameObject.Find("To_FirstTimeBuyer");
		if(buddy != null)
		{
			buddy.SendMessage("OnClick");
			return true;
		}
		
		return false;
	}
}
