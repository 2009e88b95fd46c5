using UnityEngine;

// Individuals for each attachment

// Something closer to a train - probably not as clean as a button but it
// needs to handle being in a panel that can be dragged to show different
// attachments

public class FrontendWeaponsAttachmentButton : MonoBehaviour, IFrontendSelectorButton 
{
    string myUniqueTag;
    FrontendWeaponsAttachmentsPopulator myParent;
    Transform selectorSpriteTrans;
    Transform ownershipSpriteTrans;

    void Awake()
    {
        // Either sprite child may be missing. Every method that uses them checks for null first.
        selectorSpriteTrans = transform.FindChild("Sprite_SELECTOR");

        ownershipSpriteTrans = transform.FindChild("Sprite_TICK");
    }

	void Update () 
	{
	}
    
    // Button event
    void OnClick()
    {
        if (selectorSpriteTrans != null)
        {
            // The selector is shown before the parent is told, and the parent then clears the
            // previous button's selector.
            NGUITools.SetActiveSelf(selectorSpriteTrans.gameObject, true);
        }

        // Initialise must have run first, or myParent is null here.
        myParent.OnSelectionClick(myUniqueTag, this);
    }

    // Get rid of the selector decoration - used to keep track of what's active
    public void ClearSelector()
    {
        if (selectorSpriteTrans != null)
        {
            NGUITools.SetActiveSelf(selectorSpriteTrans.gameObject, false);
        }
    }

    // Option selector decoration
    public void ShowSelector()
    {
        if (selectorSpriteTrans != null)
        {
            NGUITools.SetActiveSelf(selectorSpriteTrans.gameObject, true);
        }
    }

    // Ownership icon
    public void SetOwned(bool isOwned)
    {
        if (ownershipSpriteTrans != null)
        {
            NGUITools.SetActiveSelf(ownershipSpriteTrans.gameObject, isOwned);
        }
    }

    public string GetUniqueTag()
    {
        return myUniqueTag;
    }

    /// <summary>
    /// Called by the populator on each new cell right after it is instantiated.
    /// </summary>
    public void Initialise(string uniqueTag, FrontendWeaponsAttachmentsPopulator parent)
    {
        myUniqueTag = uniqueTag;
        myParent = parent;
    }
}
