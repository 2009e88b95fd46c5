/*
 * Holds one row of the weapons list: a weapon name, resource type, level and item index set with
 * Set. It registers with the mediator while enabled. For the purchase tutorial, it slides in its
 * Panel_Weapon child. It hands the tutorial-finish object to every purchase button under that
 * child and turns off dragging of the enclosing panel.
 */
using UnityEngine;

public class FrontendWeaponsRow : MonoBehaviour, IFrontendSelectorButton
{
	public enum ResourceType
	{
		Weapon,
		Ammo,
		Bundle
	}
    string myWeaponName = null;
	ResourceType myResourceType = ResourceType.Weapon;
	/// <summary>
	/// Level and item index stay -1 until Set is called.
	/// </summary>
	int myWeaponLevel = -1;
	int myItemIndex = -1;
	FrontendWeaponsMediator myMediator = null;
	public GameObject starUnlockPanel;

    public string GetWeaponName()
    {
        return myWeaponName;
    }

	public ResourceType GetResourceType()
	{
		return myResourceType;
	}

	public int GetWeaponLevel()
	{
		return myWeaponLevel;
	}

	public int GetItemIndex()
	{
		return myItemIndex;
	}

	public void Set( string inWeaponName, ResourceType inResourceType, int inWeaponLevel, int inItemIndex )
	{
		myWeaponName = inWeaponName;
		myResourceType = inResourceType;
		myWeaponLevel = inWeaponLevel;
		myItemIndex = inItemIndex;
	}

    public void TriggerWeaponPurchaseTutorial( GameObject onWeaponPurchase )
    {
        // Everything below depends on this child; if it is missing, only an error is logged.
        Transform weaponSlide = transform.FindChild("Panel_Weapon");
        if( weaponSlide != null )
        {
            UITweener weapSlideTween = weaponSlide.GetComponent<UITweener>();
            if( weapSlideTween != null )
            {
                // Plays the slide tween forward to show the weapon panel.
                weapSlideTween.Play(true);
            }

            FrontendWeaponsPurchaseButton[] purchaseButtons = weaponSlide.GetComponentsInChildren<FrontendWeaponsPurchaseButton>();
            if( purchaseButtons.Length < 1 )
            {
                Analytics.LogError("FrontendWeaponsRow.TriggerWeaponPurchaseTutorial(): No purchaseButtons was wrong.");
            }

            foreach( FrontendWeaponsPurchaseButton p in purchaseButtons )
            {
                // Each purchase button found keeps this object and sends it OnClick after a
                // successful purchase.
                p.QueueWeaponPurchaseTutorialFinish( onWeaponPurchase );
            }

            UIDraggablePanel draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(weaponSlide.gameObject);
            if( draggablePanel != null )
            {
                // Disabling the draggable panel stops the list from scrolling during the tutorial.
                draggablePanel.enabled = false;
            }
            else
            {
                Analytics.LogError("FrontendWeaponsRow.TriggerWeaponPurchaseTutorial(): Cannot find a UIDraggablePanel, so sliding can still occur.");
            }
        }
        else
        {
            Analytics.LogError("FrontendWeaponsRow.TriggerWeaponPurchaseTutorial(): Cannot find a Weapon_Slide child to hide.");
        }
    }

	void Awake()
	{
		// The mediator is fetched in Awake so OnEnable can register with it.
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
	}
	
	void OnEnable()
	{
		// The row is registered only while enabled, and OnDisable unregisters it.
		myMediator.Register( this );
	}

	void OnDisable()
	{
		myMediator.Unregister( this );
	}
}
