using System.Collections.Generic;
using UnityEngine;



// Populates the ribbon or grid with a bunch of attachment options...
public class FrontendWeaponsAttachmentsPopulator : MonoBehaviour 
{
    public GameObject attachmentsButtonPrefab;

    FrontendWeaponsMediator myMediator;
    UIInfiniteRibbon myRibbon;
    
    // Used to find the attachment that should currently be selected...
    UICenterOnChild myCenterOnChild;

    // Stores a memory of which of our attachment option buttons is selected.
    // so that we can turn off the selector sprite on other buttons when they're 
    // selected.
    FrontendWeaponsAttachmentButton currentButton = null;

    /// <summary>
    /// OnEnable also sets this flag, and Start clears it by regenerating, so the first Update does
    /// not rebuild again.
    /// </summary>
    bool needsRegeneration = true;
    public void OnOwnedStatusChange()
    {
        RefreshOwnedStatus();
    }

    void Start()
    {
        myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        myMediator.Register(this);

        myRibbon = base.GetComponent<UIInfiniteRibbon>();
        myCenterOnChild = base.GetComponent<UICenterOnChild>();
        RegenerateTheGrid();
    }
    
    /// <summary>
    /// Re-enabling forces a rebuild on the next Update and forgets the selected button.
    /// </summary>
    void OnEnable()
    {
        needsRegeneration = true;
        currentButton = null;
    }
 
	void Update () 
	{
        if (needsRegeneration)
        {
            RegenerateTheGrid();
        }
	}

    void OnDisable()
    {
        // Pairs with the true set when the list is regenerated.
        myMediator.SetOptionAttachmentsActive(false);
    }

    void RegenerateTheGrid()
    {
        myMediator.SetOptionAttachmentsActive(true);
        needsRegeneration = false;

        // Remove everything currently existing (if we're being regenerated)....
        while (this.transform.GetChildCount() > 0)
        {
            GameObject go = transform.GetChild(0).gameObject;
            // Destroy is deferred to the end of the frame. Detaching first lets the child count
            // drop at once, so the loop ends and the layout below ignores the dying cells.
            go.transform.parent = null;
            GameObject.Destroy(go);
        }

        // Prevents a subtle fanciness going on when something is added to the
        // panel we're inside - causing my group/panel recentering to erroneously
        // animate to some cells we don't want to go to...
        UIDraggablePanel myPanel = transform.parent.GetComponent<UIDraggablePanel>();
        // The parent transform must carry a UIDraggablePanel.
        myPanel.ResetPosition();

        // Regenerate the list...
        List<CustomisationMgr.WeaponAttachment> attachmentArray = myMediator.GetCurrentSelectedAttachments();

        foreach(CustomisationMgr.WeaponAttachment attachmentOption in attachmentArray)
        {
            // Decide to hide this attachment
            if(attachmentOption.hidden) {
                // Hidden attachments get no cell, so they cannot be selected, and a prompt for one
                // stays pending.
                continue;
            }

            GameObject cell = NGUITools.AddChild(this.gameObject,
                                                 attachmentsButtonPrefab);

            Transform cellTrans = cell.transform;
            // Copies the prefab's scale onto the cell that AddChild created.
            cellTrans.localScale = this.attachmentsButtonPrefab.transform.localScale;

            FrontendUtils.SetSprite(cellTrans, "SPRITE_WEAPON_ATTACHMENT", attachmentOption.iconName, true);

            FrontendWeaponsAttachmentButton buttonBehaviour = cellTrans.GetComponent<FrontendWeaponsAttachmentButton>();
            buttonBehaviour.Initialise(attachmentOption.uniqueTag, this);

            if (myMediator.promptedAttachment == attachmentOption.uniqueTag)
            {
                buttonBehaviour.ShowSelector();
                currentButton = buttonBehaviour;
                // The prompt is consumed on its first match, so later rebuilds do not reselect it.
                myMediator.promptedAttachment = string.Empty;
            }
        }

        // Lay out the cells, then reset the panel, then recenter, so that centering sees the new
        // layout.
        myRibbon.Reposition();
        myPanel.ResetPosition();
        myCenterOnChild.Recenter(true);

        RefreshOwnedStatus();

    }
    
    public void OnSelectionClick(string attachmentUniqueTag, 
                                 FrontendWeaponsAttachmentButton button)
    {
        myMediator.SetSelectedWeaponAttachment(attachmentUniqueTag);

        // Keeps at most one selector visible. The clicked button has already shown its own.
        if (currentButton != null && currentButton != button)
        {
            currentButton.ClearSelector();
        }
        currentButton = button;
    }

    void RefreshOwnedStatus()
    {
        // Every child is assumed to carry a FrontendWeaponsAttachmentButton.
        for (int i = transform.GetChildCount(), child = 0; child < i; ++child)
        {
            Transform element = transform.GetChild(child);
            FrontendWeaponsAttachmentButton ownershipCheck = 
                element.GetComponent<FrontendWeaponsAttachmentButton>();
            ownershipCheck.SetOwned(
                myMediator.IsWeaponAttachmentOwned(ownershipCheck.GetUniqueTag())
            );
        }
    }
}
