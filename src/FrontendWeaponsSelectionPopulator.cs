/*
 * Fills a grid or ribbon with one selector button per visible weapon type, with extra passes until
 * the ribbon has enough cells. Each frame it updates every button's equipped marker, coming-soon
 * marker and name from the mediator, and plays a tick sound when the scroll moves about a whole
 * cell. With a UIInfiniteRibbon it registers with the mediator as the ribbon and springs to the
 * nearest cell when a drag ends. The mediator uses GetCenteredElementTag, MoveElementToCenter and
 * IsSettled to read and drive the centred weapon.
 */
using System;
using UnityEngine;

public class FrontendWeaponsSelectionPopulator : MonoBehaviour
{
	public FrontendWeaponsMediator mediator = null;
	/// <summary>
	/// The UIDraggablePanel on the parent, found in Start.
	/// </summary>
	UIDraggablePanel parentDraggable;
	public GameObject uiPrefab;

	public AudioClip nextTickClip;
	public float minClipRepeatTime;
	/// <summary>
	/// Scroll position, in cells, at the last tick; used to detect a move of about one cell.
	/// </summary>
	int lastPanelPosition;
	float lastAudioPlayTime;
	/// <summary>
	/// How early a tick fires before a full cell of movement; at 0.1, a move of more than 0.9 cells
	/// counts.
	/// </summary>
	public float nearbyFraction = 0.1f;

	void Start()
	{
		parentDraggable = transform.parent.GetComponent<UIDraggablePanel>();
		// A missing panel is only logged; Start and Update still pass it on.
		if( parentDraggable == null )
		{
			Analytics.LogError("FrontendWeaponsSelectionPopulator.Start() - Couldn't find the draggable panel on which this population script is for");
		}

		// Children already present stay in the list, and generated buttons are added after them.
		if( transform.GetChildCount() > 0 )
		{
			Analytics.LogError("FrontendWeaponsSelectionPopulator.Start(): It's generally not advised that you use a child object to inform the ribbon on what it has in it");
		}

		// Adds whole passes of the visible weapon types until there are at least 6 children. With
		// 4 visible types that gives 8. If every type is hidden, the loop stops with no children.
		while( transform.GetChildCount() < 6 )
		{
			int childCountBefore = transform.GetChildCount();
			PopulateRibbon ();
			if( transform.GetChildCount() == childCountBefore )
			{
				break;
			}
		}

		// A UIGrid wins if both are present; only the ribbon case gets the mediator link and the
		// snap when a drag ends.
		if( gameObject.GetComponent<UIGrid>() )
		{
			gameObject.GetComponent<UIGrid>().Reposition();
		}
		else if( gameObject.GetComponent<UIInfiniteRibbon>() )
		{
			gameObject.GetComponent<UIInfiniteRibbon>().Reposition();
			mediator.SetUsingInfiniteRibbon( this );
            parentDraggable.onDragFinished = CallbackDragHasFinished;
		}

		// Starts the tick tracking from the cell position rounded down.
		lastPanelPosition = Mathf.FloorToInt( FrontendUtils.GetClosestPanelPosition( gameObject, parentDraggable ) );
	}

    void CallbackDragHasFinished()
    {
        // Called when a drag ends, to spring the panel so a cell sits in the centre.
        FrontendUtils.SpringPanelToCell( gameObject, parentDraggable );
    }
	
	void Update()
	{
		// Runs every frame over all children; each child must have a FrontendWeaponsSelectorButton
		// with its mediator set.
		for (int i = 0; i < transform.GetChildCount(); i ++ )
		{
			Transform child = transform.GetChild(i);
			FrontendWeaponsSelectorButton rb = child.GetComponent<FrontendWeaponsSelectorButton>();
			
			bool owned = rb.mediator.IsWeaponOwned( rb.GetWeaponName() );
			bool equipped = rb.mediator.IsWeaponEquipped( rb.GetWeaponName() );

			UpdateButtonVisuals( child, owned, equipped, rb.isComingSoon, rb.displayName );

		}
		
		float closestPanelPosition = FrontendUtils.GetClosestPanelPosition( gameObject, parentDraggable );
		// Example: with nearbyFraction 0.1, lastPanelPosition 2 and a closest position of 2.95,
		// the difference 0.95 passes 0.9. The tick may play, and lastPanelPosition becomes 3.
		if( Mathf.Abs( closestPanelPosition - lastPanelPosition ) > (1.0f-nearbyFraction) )
		{
			if( Time.realtimeSinceStartup >= lastAudioPlayTime + minClipRepeatTime ) // Play a sound whenever we pass the threshold.
			{
				NGUITools.PlaySound(nextTickClip);
				lastAudioPlayTime = Time.realtimeSinceStartup;
			}

			// Rounded to the nearest cell here, though Start rounds down.
			lastPanelPosition = Mathf.RoundToInt( closestPanelPosition );
		}
	}

	/// <summary>
	/// Gives the centred button's weapon name and true, or an empty string and false if no cell is
	/// centred.
	/// </summary>
	public bool GetCenteredElementTag( out string centerTag )
	{
		FrontendWeaponsSelectorButton foundWeapon = FrontendUtils.GetCenteredElementTag<FrontendWeaponsSelectorButton>( gameObject );
		if( foundWeapon != null )
		{
			centerTag = foundWeapon.GetWeaponName();
			return true;
		}
		centerTag = string.Empty;
		return false;
	}

	public void MoveElementToCenter( string elementTag )
	{
		// Both tags are upper-cased, so the match ignores case.
		string upperElementTag = elementTag.ToUpper();
		// Find the element with the given tag, and spring it to zero.
		FrontendUtils.SpringCellToCenter<FrontendWeaponsSelectorButton>( gameObject, parentDraggable, x => x.GetUniqueTag().ToUpper() == upperElementTag );
	}
	
	public bool IsSettled()
	{
		if( parentDraggable != null )
		{
			return parentDraggable.IsSettled();
		}
		// With no draggable panel, the ribbon always counts as settled.
		return true;
	}
	
	void SetupButtonVisuals( GameObject newElement, string iconName, bool isOwned, bool isEquipped, bool isComingSoon )
	{
		Transform newButton = newElement.transform;

		// IMG_WEAPON and Label_EQUIPPED are looked up without a null check, so the prefab must
		// have both; Label_COMINGSOON may be absent.
		Transform icon = newButton.FindChild( "IMG_WEAPON" );
		UISprite sprite = icon.GetComponent<UISprite>();
		sprite.atlas = mediator.iconAtlas;
		sprite.spriteName = iconName;

		Transform equipLabel = newButton.FindChild( "Label_EQUIPPED" );
		// The equipped label starts out matching the mediator's equipped state.
		NGUITools.SetActive( equipLabel.gameObject, isEquipped );

		Transform comingSoonLabel = newButton.FindChild( "Label_COMINGSOON" );
		if( comingSoonLabel != null )
		{
			NGUITools.SetActive( comingSoonLabel.gameObject, isComingSoon );
		}
	}
	
	void UpdateButtonVisuals( Transform child, bool isOwned, bool isEquipped, bool isComingSoon, string visiableName )
	{
		Transform equipLabel = child.FindChild( "Label_EQUIPPED" );
		// The equipped label is set only when its state changes.
		if( NGUITools.GetActive( equipLabel.gameObject ) != isEquipped )
		{
			NGUITools.SetActive( equipLabel.gameObject, isEquipped );
		}	

		Transform comingSoonLabel = child.FindChild( "Label_COMINGSOON" );
		if( comingSoonLabel != null )
		{
			NGUITools.SetActive( comingSoonLabel.gameObject, isComingSoon );
		}

		Transform labelTrans = child.FindChild( "Label_NAME" );
		if( labelTrans != null )
		{
			UILabel label = labelTrans.GetComponent<UILabel>();
			// The name is set again every frame, and MarkAsChanged makes the label redraw.
			label.text = visiableName;
			label.MarkAsChanged();
		}
		else
		{
			Analytics.LogError("FrontendWeaponsSelectionPopulator(): Could not find a child object called 'Label_NAME'");
		}
	}

	void PopulateRibbon()
	{
		// Adds one button per weapon type not marked hidden, in the order of allWeaponTypes. Start
		// calls it again until there are enough children.
		CustomisationMgr cm = mediator.GetCustomisationMgr();
		
		foreach (CustomisationMgr.WeaponType wt in cm.allWeaponTypes)
		{
			if( wt.hidden )
			{
				continue;
			}

			GameObject button = NGUITools.AddChild(gameObject, uiPrefab);

			button.transform.localScale = uiPrefab.transform.localScale;
			
			FrontendWeaponsSelectorButton fws = button.GetComponent<FrontendWeaponsSelectorButton>();
			// The button's mediator is set before anything reads it; its click and the per-frame
			// update both use it.
			fws.mediator = mediator;
			fws.SetWeaponName( wt.uniqueTag );
			fws.isComingSoon = wt.comingSoon;
			// The display name is looked up once at build time from the weapon type's localisation
			// key.
			fws.displayName = Localization.instance.Get( wt.buttonLocalisationKey );

			
			SetupButtonVisuals( button, wt.iconName, mediator.IsWeaponOwned(wt.uniqueTag), mediator.IsWeaponEquipped(wt.uniqueTag), wt.comingSoon );
		}
	}
}
