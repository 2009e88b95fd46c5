/*
 * Shows the buy or equip controls for the selected attachment or pattern. It does not register
 * with the mediator. Instead Update polls the mediator every frame, asking for the attachment
 * status when Attachments is active and for the pattern status otherwise. It redraws only when the
 * status or either price changes, or after Start or OnEnable set forceRefresh. Buyable shows the
 * for-sale panel with price buttons and a discount badge when one applies. Equippable shows the
 * owned panel, and Equipped and Inactive hide every panel and the border. The delivery panel is
 * hidden in every branch.
 */
using UnityEngine;

public class FrontendWeaponsCustomisationInteractionPanel : MonoBehaviour 
{
	///////////////////////////////////////////////////////////////////////////////
	// Member Fields
	///////////////////////////////////////////////////////////////////////////////
	FrontendWeaponsMediator myMediator = null;
	
	Transform deliveryPanelTrans = null;
	Transform purchasePanelTrans = null;
	Transform equippedPanelTrans = null;
	Transform possiblePanelTrans = null;
	
	Transform goldButtonTrans = null;
	Transform coinButtonTrans = null;
	Transform orLabelTrans = null;
	Transform backgroundTrans = null;
	Transform discountedTrans = null;
	
	/// <summary>
	/// These cached values are compared against fresh mediator results each frame. Their starting
	/// values matter little, because forceRefresh makes the first Update draw regardless.
	/// </summary>
	FrontendWeaponsMediator.InteractionStatus activeStatus = FrontendWeaponsMediator.InteractionStatus.Buyable;
	
	int activeGoldPrice = -1;
	int activeCoinPrice = -1;
	
	bool forceRefresh = true;
	
	///////////////////////////////////////////////////////////////////////////////
	// Member Functions
	///////////////////////////////////////////////////////////////////////////////
	//--------------------------------------------------------
	void Start ()
	{
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		// no need to register, as we get our information from our parent object
		deliveryPanelTrans = FindChild(transform, "DELIVERY");
		purchasePanelTrans = FindChild(transform, "FORSALE");
		possiblePanelTrans = FindChild(transform, "OWNED");
		equippedPanelTrans = FindChild(transform, "EQUIPPED");
		discountedTrans = FindChild(transform, "DISCOUNTED");
		
		// The two buttons and the OR label are looked up under the FORSALE panel, so
		// purchasePanelTrans has to be found before these lines run.
		goldButtonTrans = FindChild(purchasePanelTrans, "Button_Purchase_Gold");
		coinButtonTrans = FindChild(purchasePanelTrans, "Button_Purchase_Coin");
		orLabelTrans = FindChild(purchasePanelTrans, "Label_OR");
		backgroundTrans = FindChild(transform, "SlicedSprite_BORDER");
		
		forceRefresh = true;
	}
	
	//--------------------------------------------------------
	void OnEnable ()
	{
		forceRefresh = true;
	}
	
	//--------------------------------------------------------
	void Update ()
	{
		FrontendWeaponsMediator.OptionsActive opAct = myMediator.GetOptionsActiveStatus();
		
		// we need to figure out the status as per the appropriate panel
		int coinVal;
		int goldVal;
		FrontendWeaponsMediator.InteractionStatus newStatus;
		if (opAct == FrontendWeaponsMediator.OptionsActive.Attachments)
		{
			// Both branches fill coinVal and goldVal as out parameters, which is why the
			// comparison below can use them unconditionally.
			newStatus = myMediator.GetCurrentAttachmentStatus(out coinVal, out goldVal);
		}
		else
		{
			newStatus = myMediator.GetCurrentPatternStatus(out coinVal, out goldVal);
		}
		
		// A price change alone is enough to redraw, even when the status is unchanged, so the
		// buttons always show current prices.
		if (newStatus != activeStatus ||
			coinVal != activeCoinPrice ||
			goldVal != activeGoldPrice ||
			forceRefresh)
		{
			activeStatus 		= newStatus;
			activeCoinPrice 	= coinVal;
			activeGoldPrice 	= goldVal;
			forceRefresh = false;
			
			if (activeStatus == FrontendWeaponsMediator.InteractionStatus.Buyable)
			{
				NGUITools.SetActiveSelf(deliveryPanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(purchasePanelTrans.gameObject, true);
				NGUITools.SetActiveSelf(equippedPanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(possiblePanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(backgroundTrans.gameObject, true);
				
				int discPercent;
				int showPrevPrice;
				if (myMediator.IsAttachmentDiscounted(out discPercent, out showPrevPrice))
				{
					NGUITools.SetActive(discountedTrans.gameObject, true);
					Transform discountedLabTrans = discountedTrans.FindChild("Label");
					
					// When discPercent is 0, showPrevPrice is shown in its place. For example, 25
					// displays "25%\n OFF!", and 0 with showPrevPrice 30 displays "30%\n OFF!".
					int actualPercent = (discPercent != 0) ? discPercent : showPrevPrice;
					
					if (discountedLabTrans != null)
					{
						UILabel discLabel = discountedLabTrans.gameObject.GetComponent<UILabel>();
						
	
						discLabel.text = actualPercent + "%\n OFF!";
						// MarkAsChanged tells NGUI to rebuild the label after its text was set.
						discLabel.MarkAsChanged();
					}
				}
				else
				{
					NGUITools.SetActive(discountedTrans.gameObject, false);
				}
				// The cached coin and gold prices go to FrontendUtils together with their buttons
				// and the OR label, which sets up the purchase buttons.
				FrontendUtils.SetupUpPricePurchaseButtons(coinButtonTrans, activeCoinPrice, goldButtonTrans, activeGoldPrice, null, 0, orLabelTrans);
			}
			else if (activeStatus == FrontendWeaponsMediator.InteractionStatus.Equippable)
			{
				NGUITools.SetActiveSelf(deliveryPanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(purchasePanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(equippedPanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(possiblePanelTrans.gameObject, true);
				NGUITools.SetActiveSelf(backgroundTrans.gameObject, true);
				NGUITools.SetActiveSelf(discountedTrans.gameObject, false);
			}
			else if (activeStatus == FrontendWeaponsMediator.InteractionStatus.Equipped)
			{
				NGUITools.SetActiveSelf(deliveryPanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(purchasePanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(equippedPanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(possiblePanelTrans.gameObject, false);
				// When the item is equipped, the border is hidden along with every panel, so this
				// area shows nothing.
				NGUITools.SetActiveSelf(backgroundTrans.gameObject, false);
				NGUITools.SetActiveSelf(discountedTrans.gameObject, false);
			}
			else if (activeStatus == FrontendWeaponsMediator.InteractionStatus.Inactive)
			{
				NGUITools.SetActiveSelf(deliveryPanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(purchasePanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(equippedPanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(possiblePanelTrans.gameObject, false);
				NGUITools.SetActiveSelf(backgroundTrans.gameObject, false);
				NGUITools.SetActiveSelf(discountedTrans.gameObject, false);
			}
			else
			{
				
			}
		}
	}
	
	//--------------------------------------------------------
	static Transform FindChild(Transform parentTrans, string childName)
	{
		// Returns null when the child is missing, and Update later dereferences these results
		// without checking them.
		Transform ret = parentTrans.FindChild(childName);
		if (ret == null)
		{
		}
		return ret;
	}
}
