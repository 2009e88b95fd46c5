/*
 * Action that shows one shop item, without changing it, on OK or Yes. When the named shop screen
 * is not available, the Yes response is deferred to the main menu; No does nothing.
 */
using UnityEngine;

public class IGMPrompt : IGMAction
{
	string mItemReference;
	string mGuiMenu;
	
	public IGMPrompt(string itemReference, string guiMenu)
	{
		mItemReference = itemReference;
		mGuiMenu = guiMenu;
	}

	public override void CompleteActionOKResponse()
	{
		CompleteActionYesResponse();
	}
	
	public override void CompleteActionYesResponse()
	{
		IFrontendShopMediator shop = GetShopInterface(mGuiMenu);
		if(shop != null)
		{
			shop.PromptItem(mItemReference);
		}
		else
		{
			DeferTilMainMenuYesResponse();
		}
	}
	
	public override void CompleteActionNoResponse()
	{
	}
}
