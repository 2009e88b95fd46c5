using UnityEngine;

/* Used in AB test "first_time_purchase_experiment" (start June 12 2013):
 * 
 * Called when player presses on the "OK" button in the IGM_LIMITED_TIME_STATIC_BIG prompt.
 * If the player presses on the "OK" button it means he wants to upgrade his character.
 * I then send him to the first skill upgrade tutorial.
 * 
 */ 
public class IGM_PromptFirstDojoItemWithTutorial : IGMActionEvent
{																			
	public CustomisationMgr.DojoSkillData.SkillType skillType;

	public override bool Execute()
	{
		
		// The tutorial is opened by simulating a click on this scene button, so the object name
		// must match exactly.
		GameObject tutorialBtnGO = GameObject.Find("Button_JumpToDojoTutorial");
		
		if (tutorialBtnGO != null)
		{	
			tutorialBtnGO.SendMessage("OnClick");
			return true;	
		}
		// Returns false when the button isn't in the loaded scene; nothing has changed then.
		return false;
	}
}
