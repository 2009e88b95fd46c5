/*
 * An action that sends OnClick to the Button_2_Slot_Machine object and always reports success.
 */
using UnityEngine;

public class IGM_PromptSlotMachineOpen : IGMActionEvent
{
	public IGM_PromptSlotMachineOpen(){}
		
	public override bool Execute()
	{
		GameObject buddy = GameObject.Find("Button_2_Slot_Machine");     
        buddy.SendMessage("OnClick");
		return true;
	}
}
