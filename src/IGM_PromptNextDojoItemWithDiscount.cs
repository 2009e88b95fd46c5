using UnityEngine;

/* Used in AB test "first_time_purchase_experiment" (start June 12 2013):
 *
 * Called when player press on the "yes" button in the NotEnoughTokens prompt in the first prompt chain.
 * If the player presses the "yes" button it means he wants to upgrade his character.
 * I then set the discount for the skill and proceed to the character selection page.
 * 
 */ 
public class IGM_PromptNextDojoItemWithDiscount : IGMActionEvent
{					
	public CustomisationMgr.DojoSkillData.SkillType skillType;								
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute()
	{		
		GameObject mediator = GameObject.Find ("CustomisationCentral");
		
		// Bail out before applying any discount when CustomisationCentral isn't loaded.
		if (!mediator) {
			return false;
		}
		
		FrontendDojoMediator dojoMediator = FrontendDojoMediator.GetFromCustomisationCentral ();
		
		// Note the argument order is gold, then coins. The discount is set before the jump, so it
		// stays applied even if the character button is missing and false is returned.
		dojoMediator.ApplyDiscount(skillType, goldDiscount, coinsDiscount);
		
		GameObject jumpToCharacterBtnGO = GameObject.Find("Button_JumpToCharacter");
				
		if (jumpToCharacterBtnGO)
		{
			jumpToCharacterBtnGO.SendMessage("OnClick");
			return true;	
		}
		
		return false;

	}
}
