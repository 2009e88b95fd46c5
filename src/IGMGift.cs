/*
 * Action that gives one shop item and shows it, on OK or Yes. When the named shop screen is not
 * available, the OK response is deferred to the main menu; No does nothing.
 */
using UnityEngine;

public class IGMGift : IGMAction
{
	string mItemReference;
	string mGuiMenu;
	
	public IGMGift(string itemReference, string guiMenu)
	{
		mItemReference = itemReference;
		mGuiMenu = guiMenu;
	}

	public override void CompleteActionOKResponse()
	{
		IFrontendShopMediator shop = GetShopInterface(mGuiMenu);
		if(shop != null)
		{
			shop.GiftItem(mItemReference);
			shop.PromptItem(mItemReference);
		}
		else
		{
			DeferTilMainMenuOkResponse();
		}
	}
	
	public override void CompleteActionYesResponse()
	{
		CompleteActionOKResponse();
	}
	
	public override void CompleteActionNoResponse()
	{
	}
}
