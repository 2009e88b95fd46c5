/*
 * Action that applies a gold and coin discount to one shop item and then shows that item. OK
 * behaves like Yes. If the named shop screen is not available, the Yes response is deferred to the
 * main menu.
 */
using UnityEngine;

public class IGMDiscount : IGMAction
{
	string mItemReference;
	string mGuiMenu;
	float mGoldDiscount;
	float mCoinDiscount;
	
	public IGMDiscount(string itemReference, string guiMenu, float goldDiscount, float coinDiscount)
	{
		mItemReference = itemReference;
		mGuiMenu = guiMenu;
		mGoldDiscount = goldDiscount;
		mCoinDiscount = coinDiscount;
	}
	
	public override void CompleteActionOKResponse()
	{
		// we don't really need a prompt for this - just fall through
		CompleteActionYesResponse();
	}
	
	public override void CompleteActionYesResponse()
	{
		IFrontendShopMediator shop = GetShopInterface(mGuiMenu);
		if(shop != null)
		{
			// The discount is applied first and the item is shown afterwards.
			shop.ApplyDiscount(mItemReference, mGoldDiscount, mCoinDiscount);	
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
	
	/// <summary>
	/// The shop is asked only when its screen is available. Otherwise this returns true, so the
	/// action can still fire and be deferred.
	/// </summary>
	public override bool IsValidToTrigger()
	{
		IFrontendShopMediator shop = GetShopInterface(mGuiMenu);
		if(shop != null)
		{
			return shop.IsDiscountValid(mItemReference);
		}
		
		// can only tell in-game:
		return true;
	}
}
