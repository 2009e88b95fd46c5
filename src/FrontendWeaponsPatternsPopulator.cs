/*
 * Builds and runs a scrolling ribbon of weapon-pattern buttons. Start registers with the mediator
 * and sets a flag, so the ribbon is built on the next Update, and OnEnable sets that flag again.
 * Each frame the centred cell's pattern is reported to the mediator as selected. When the centred
 * cell changes, its selector is moved and a tick sound may play. The mediator calls
 * OnEquippedStatusChange and OnOwnedStatusChange to refresh the markers on each cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontendWeaponsPatternsPopulator : MonoBehaviour 
{
	public GameObject patternButtonPrefab;

	FrontendWeaponsMediator myMediator = null;
	UIInfiniteRibbon myRibbon = null;
	UICenterOnChild myCenterOnChild = null;
	UIDraggablePanel myParentDraggable = null;

	/// <summary>
	/// Cell that currently shows the selector; null after OnEnable, so the first centred cell is
	/// always treated as new.
	/// </summary>
	FrontendWeaponsPatternsButton currentCenter = null;

	/// <summary>
	/// Set by Start and OnEnable and cleared by RegenerateTheGrid, so a rebuild happens once per
	/// request.
	/// </summary>
	bool needsGeneration = false;

	public AudioClip nextTickClip;
	public float minClipRepeatTime;
	
	/// <summary>
	/// Time of the last tick sound, in realtimeSinceStartup seconds, used to limit how often the
	/// sound repeats.
	/// </summary>
	private float lastAudioPlayTime;


	void Start()
	{
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		myMediator.Register( this );

		myRibbon = GetComponent<UIInfiniteRibbon>();
		myCenterOnChild = GetComponent<UICenterOnChild>();
		// Expects a UIDraggablePanel on the parent; regeneration and MoveToCenter both use it.
		myParentDraggable = transform.parent.GetComponent<UIDraggablePanel>();

		// The build waits for Update rather than running in Start.
		needsGeneration = true;
	}

	void Update()
	{
		if( needsGeneration )
		{
			RegenerateTheGrid();
		}

		FrontendWeaponsPatternsButton newCenter = FrontendUtils.GetCenteredElementTag<FrontendWeaponsPatternsButton>( gameObject );
		if( newCenter != null )
		{
			// This is called every frame while a cell is centred, not only when the centre
			// changes.
			myMediator.SetSelectedWeaponPattern( newCenter.GetUniqueTag() );

			if( newCenter != currentCenter )
			{
				if( currentCenter != null )
				{
					currentCenter.ClearSelector();
				}
			
				// If the new cell has no selector sprite, currentCenter keeps its old value, so
				// this branch runs again on the next frame.
				if( newCenter.SetSelector() )
				{
					currentCenter = newCenter;
				}
				
				// For example, with minClipRepeatTime 0.2 and a last play at 5.0, a new centre at
				// 5.1 is silent and one at 5.25 plays.
				if( Time.realtimeSinceStartup >= lastAudioPlayTime + minClipRepeatTime ) // Play a sound whenever we pass the threshold.
				{
					NGUITools.PlaySound(nextTickClip);
					lastAudioPlayTime = Time.realtimeSinceStartup;
				}
			}
		}
	}

	void OnEnable()
	{
		needsGeneration = true;
		// Clearing this makes the centred cell after re-enabling get its selector again.
		currentCenter = null;
	}

	void OnDisable()
	{
		// Tells the mediator the patterns option is inactive; RegenerateTheGrid sets it active
		// again.
		myMediator.SetOptionPatternsActive( false );
	}

	void RegenerateTheGrid()
	{
		needsGeneration = false;
		// The flag is cleared before the rebuild, so a rebuild happens only once per request.
		myMediator.SetOptionPatternsActive( true );
		
		// Each child is detached before Destroy. Destroy waits until the end of the frame, so
		// without the detach GetChildCount would not fall and this loop would never end.
		while (transform.GetChildCount() > 0)
		{
			GameObject child = transform.GetChild(0).gameObject;
			child.transform.parent = null;
			Destroy(child);
		}
		
		// The scroll is reset once after clearing and again after the new cells are laid out.
		myParentDraggable.ResetPosition();

		// Create as many skins as weapons. Just to be safe, we fill the ribbon with a bunch of skins to give it plenty of space to distinguish the start and end of the list.
		List<CustomisationMgr.WeaponPattern> wtl = myMediator.GetCurrentSelectedPatterns();
		// Whole copies of the visible pattern list are added until there are at least 11 cells.
		// With 3 visible patterns that gives 12 cells. If every pattern is hidden, the loop stops
		// with no cells.
		while (transform.GetChildCount() < 11)
		{
			int childCountBefore = transform.GetChildCount();
			foreach (CustomisationMgr.WeaponPattern wt in wtl)
			{
				if( wt.hidden )
				{
					continue;
				}
				GameObject button = NGUITools.AddChild(gameObject, patternButtonPrefab);
				Transform newTransform = button.transform;
				// Uses the prefab's scale, replacing whatever scale AddChild gave the new cell.
				newTransform.localScale = patternButtonPrefab.transform.localScale;

				FrontendUtils.SetSprite( newTransform, "SPRITE_WEAPON_PATTERN", wt.buttonSprite, true );
				
				FrontendWeaponsPatternsButton ws = newTransform.GetComponent<FrontendWeaponsPatternsButton>();
				// Each cell gets the pattern tag and this populator, which it needs for its click.
				ws.Initialise( wt.uniqueTag, this );
			}
			if( transform.GetChildCount() == childCountBefore )
			{
				break;
			}
		}
		
		// Order matters: lay out the cells, reset the scroll, snap to a centre, then set the
		// equipped and owned markers on the new cells.
		myRibbon.Reposition();
		myParentDraggable.ResetPosition();
		myCenterOnChild.Recenter(true);
		RefreshEquippedStatus();
		RefreshOwnedStatus();
	}

	/// <summary>
	/// For each child, turns its equipped sprite on or off from the mediator; children without that
	/// sprite are skipped.
	/// </summary>
	void RefreshEquippedStatus()
	{
		int childCount = transform.GetChildCount();
		for (int i = 0; i < childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			FrontendWeaponsPatternsButton button = child.GetComponent<FrontendWeaponsPatternsButton>();
			Transform equippedSpriteTrans = child.FindChild( "SPRITE_WEAPON_PATTERN_EQUIPPED" );
			if( equippedSpriteTrans != null )
			{
				NGUITools.SetActive( equippedSpriteTrans.gameObject, myMediator.IsWeaponPatternEquipped( button.GetUniqueTag() ) );
			}
		}
	}

	void RefreshOwnedStatus()
	{
		int childCount = transform.GetChildCount();
		for (int i = 0; i < childCount; ++i)
		{		
			Transform child = transform.GetChild(i);
			FrontendWeaponsPatternsButton button = child.GetComponent<FrontendWeaponsPatternsButton>();
			// Expects every child to have a FrontendWeaponsPatternsButton component.
			button.SetOwned( myMediator.IsWeaponPatternOwned(button.GetUniqueTag()) );
		}
	}

	public void OnEquippedStatusChange()
	{
		RefreshEquippedStatus();
	}
	
	public void OnOwnedStatusChange()
	{
		// A change in ownership refreshes both markers, the equipped ones as well.
		RefreshOwnedStatus();
		RefreshEquippedStatus();
	}

	public void MoveToCenter( string elementTag )
	{
		FrontendUtils.SpringCellToCenter<FrontendWeaponsPatternsButton>( gameObject, myParentDraggable, x => x.GetUniqueTag() == elementTag );
	}
}
