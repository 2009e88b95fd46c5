/*
 * Base type for in-game message actions, built by Factory from a string action name and run
 * through one of three button-response methods. Factory matches the upper-cased name against seven
 * names, creates the matching subclass and fills in the shared properties; an unknown name yields
 * null. Subclasses that need a shop screen call GetShopInterface. When it returns null, they use
 * the DeferTilMainMenu helpers to ask the IGM manager to replay the same response later on the
 * main menu.
 */
using UnityEngine;

public abstract class IGMAction
{
	public string CharacterID { get; private set; }
	public string CopyText { get; private set; }
	public bool PlayerHasChoice { get; private set; }
    public string SwrveID { get; private set; }
	
	public static IGMAction Factory(
        string swrveID,
		string actionName,
		string characterID,
		string copyText,
		string itemReference,
		string guiMenu,
		float goldDiscount,
		float coinDiscount,
		bool yesNoButtons)
	{
		// create and return by type:
		IGMAction returnAction = null;
		// Upper-casing makes the match case-insensitive, so gift and Gift both create an IGMGift.
		string actionType = actionName.ToUpper();
		if(actionType == "GIFT")
		{
			returnAction = new IGMGift(itemReference, guiMenu);	
		}
		else if(actionType == "DISCOUNT")
		{
			returnAction = new IGMDiscount(itemReference, guiMenu, goldDiscount, coinDiscount);
		}
		else if(actionType == "PROMPT")
		{
			returnAction = new IGMPrompt(itemReference, guiMenu);
		}
		else if(actionType == "INFORM")
		{
			returnAction = new IGMInform();
		}
		else if(actionType == "START_GAME")
		{
			returnAction = new IGMStartGame();
		}
		else if(actionType == "CHAIN")
		{
			returnAction = new IGMChainAction(itemReference);
		}
		else if(actionType == "CUSTOM_UI")
		{
			returnAction = new IGMCustomUIAction(itemReference);
		}
		
		if(returnAction != null)
		{
			returnAction.CharacterID = characterID;
			returnAction.CopyText = copyText;
			// PlayerHasChoice is the inverse of yesNoButtons: passing true stores false.
			returnAction.PlayerHasChoice = !yesNoButtons;
		    returnAction.SwrveID = swrveID;
		}
		return returnAction;
	}
	
	public abstract void CompleteActionOKResponse();
	public abstract void CompleteActionYesResponse();
	public abstract void CompleteActionNoResponse();
	
	/// <summary>
	/// By default every action may trigger; IGMDiscount overrides this with a shop check.
	/// </summary>
	public virtual bool IsValidToTrigger()
	{
		return true;
	}
	
	/// <summary>
	/// The save name is the runtime class name, for example IGMGift, so renaming a subclass changes
	/// the names it saves under.
	/// </summary>
	public string GetSaveName()
	{
		// hacky - return implied class name:
		string saveName = this.GetType().Name;

		return saveName;
	}
	
	protected void DeferTilMainMenuYesResponse()
	{
		IGMManager.GetFromInGameMessaging().RequestActionOnMainMenu(this , IGMManager.ButtonResponse.BR_Affirmative);
	}
	
	protected void DeferTilMainMenuNoResponse()
	{
		IGMManager.GetFromInGameMessaging().RequestActionOnMainMenu(this , IGMManager.ButtonResponse.BR_Negative);
	}
	
	protected void DeferTilMainMenuOkResponse()
	{
		IGMManager.GetFromInGameMessaging().RequestActionOnMainMenu(this , IGMManager.ButtonResponse.BR_Acknowledge);
	}
	
	protected static IFrontendShopMediator GetShopInterface(string guiMenu)
	{
		// Upper-casing makes the menu name case-insensitive. Any other name returns null, which
		// the subclasses handle by deferring to the main menu.
		string guiMenuType = guiMenu.ToUpper();
		if(guiMenuType == "PERKS")
		{
			return FrontendConsumablesMediator.GetFromCustomisationCentral();
		}
		else if(guiMenuType == "WEAPONS")
		{
			return FrontendWeaponsMediator.GetFromCustomisationCentral();
		}
		else if(guiMenuType == "DOJO")
		{
			return FrontendDojoMediator.GetFromCustomisationCentral();
		}
		else if(guiMenuType == "GEARS")
		{
			return FrontendGearMediator.GetFromCustomisationCentral();
		}

		return null;
	}
}
