/*
 * Builds a scrolling list of gear buttons for one gear category and keeps it in sync each frame.
 * Start creates a button for each non-hidden gear item from the mediator's customisation manager
 * and fills in its icon, name, equipped and coming-soon labels. It then lays the children out with
 * whichever grid or infinite ribbon is attached. Update refreshes the labels and plays a tick
 * sound as the panel scrolls past cells. The public methods let the mediator read or move the
 * centred element and check whether scrolling has stopped.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrontendGearSelectionPopulator : MonoBehaviour
{
	public FrontendGearMediator mediator;

	public GameObject uiPrefab;

	public CustomisationPlayer.GearType populatedGearTypes;

	public float nearbyFraction = 0.1f;

	private UIDraggablePanel parentDraggable;

	public AudioClip nextTickClip;

	public float minClipRepeatTime;

	private int lastPanelPosition;

	private float lastAudioPlayTime;

	private void Start()
	{
		// The parent must carry a UIDraggablePanel, since the scroll-position checks and IsSettled
		// read it.
		this.parentDraggable = base.transform.parent.GetComponent<UIDraggablePanel>();
		CustomisationMgr customisationMgr = this.mediator.GetCustomisationMgr();
		List<CustomisationMgr.GearItem> allGearOfType = customisationMgr.GetAllGearOfType(this.populatedGearTypes);
		foreach (CustomisationMgr.GearItem gearItem in allGearOfType)
		{
			if (!gearItem.hidden)
			{
				GameObject buttonObject = NGUITools.AddChild(base.gameObject, this.uiPrefab);
				// AddChild resets the new child's scale, so the prefab's own scale is copied back.
				buttonObject.transform.localScale = this.uiPrefab.transform.localScale;
				FrontendGearSelectorButton selectorButton = buttonObject.GetComponent<FrontendGearSelectorButton>();
				selectorButton.mediator = this.mediator;
				selectorButton.uniqueTag = gearItem.uniqueTag;
				selectorButton.isComingSoon = gearItem.comingSoon;
				Transform iconTransform = buttonObject.transform.FindChild("IMG_WEAPON");
				UISprite iconSprite = iconTransform.GetComponent<UISprite>();
				iconSprite.atlas = this.mediator.iconAtlas;
				iconSprite.spriteName = gearItem.iconName;
				Transform nameTransform = buttonObject.transform.FindChild("Label_NAME");
				UILabel nameLabel = nameTransform.GetComponent<UILabel>();
				nameLabel.text = gearItem.name;
				nameLabel.MarkAsChanged();
				Transform equippedLabel = buttonObject.transform.FindChild("Label_EQUIPPED");
				NGUITools.SetActive(equippedLabel.gameObject, this.mediator.IsGearEquipped(gearItem.uniqueTag));
				Transform comingSoonLabel = buttonObject.transform.FindChild("Label_COMINGSOON");
				if (comingSoonLabel != null)
				{
					NGUITools.SetActive(comingSoonLabel.gameObject, gearItem.comingSoon);
				}
			}
		}
		if (base.gameObject.GetComponent<UIGrid>())
		{
			base.gameObject.GetComponent<UIGrid>().Reposition();
		}
		else if (base.gameObject.GetComponent<UIInfiniteRibbon>())
		{
			base.gameObject.GetComponent<UIInfiniteRibbon>().Reposition();
			this.mediator.SetUsingInfiniteRibbon(this, this.populatedGearTypes);
			this.parentDraggable.onDragFinished = new UIDraggablePanel.OnDragFinished(this.CallbackDragHasFinished);
		}
		// The starting cell is floored, e.g. a closest position of 2.7 records cell 2.
		this.lastPanelPosition = Mathf.FloorToInt(FrontendUtils.GetClosestPanelPosition(base.gameObject, this.parentDraggable));
	}

	private void CallbackDragHasFinished()
	{
		FrontendUtils.SpringPanelToCell(base.gameObject, this.parentDraggable);
	}

	private void Update()
	{
		int childCount = base.transform.GetChildCount();
		for (int i = 0; i < childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			FrontendGearSelectorButton selectorButton = child.GetComponent<FrontendGearSelectorButton>();
			Transform equippedLabel = child.FindChild("Label_EQUIPPED");
			// Equipped state is re-read every frame, so an equip made elsewhere shows without
			// rebuilding the list. The label is only toggled when it differs.
			bool isEquipped = selectorButton.mediator.IsGearEquipped(selectorButton.uniqueTag);
			if (NGUITools.GetActive(equippedLabel.gameObject) != isEquipped)
			{
				NGUITools.SetActive(equippedLabel.gameObject, isEquipped);
			}
			Transform comingSoonLabel = child.FindChild("Label_COMINGSOON");
			if (comingSoonLabel != null)
			{
				NGUITools.SetActive(comingSoonLabel.gameObject, selectorButton.isComingSoon);
			}
		}
		float closestPanelPosition = FrontendUtils.GetClosestPanelPosition(base.gameObject, this.parentDraggable);
		// Ticks when the panel has moved nearly a whole cell. With nearbyFraction 0.1 the
		// threshold is 0.9, so moving from cell 3 to 3.95 gives 0.95, ticks, and records cell 4.
		if (Mathf.Abs(closestPanelPosition - (float)this.lastPanelPosition) > 1f - this.nearbyFraction)
		{
			// Real time since startup is used, so the repeat limit holds whatever the timescale.
			// The cell is recorded even when the sound is skipped.
			if (Time.realtimeSinceStartup >= this.lastAudioPlayTime + this.minClipRepeatTime)
			{
				NGUITools.PlaySound(this.nextTickClip);
				this.lastAudioPlayTime = Time.realtimeSinceStartup;
			}
			this.lastPanelPosition = Mathf.RoundToInt(closestPanelPosition);
		}
	}

	public string GetCenteredElementTag()
	{
		FrontendGearSelectorButton centeredElementTag = FrontendUtils.GetCenteredElementTag<FrontendGearSelectorButton>(base.gameObject);
		if (centeredElementTag != null)
		{
			return centeredElementTag.GetUniqueTag();
		}
		// An empty string means no button is centred.
		return string.Empty;
	}

	public void MoveElementToCenter(string elementTag)
	{
		FrontendUtils.SpringCellToCenter<FrontendGearSelectorButton>(base.gameObject, this.parentDraggable, (FrontendGearSelectorButton x) => x.GetUniqueTag() == elementTag);
	}

	public void ForceSpringPanelToFinish()
	{
		SpringPanel springPanel = this.parentDraggable.gameObject.GetComponent<SpringPanel>();
		if (springPanel != null)
		{
			springPanel.ForceComplete();
		}
	}

	public bool IsSettled()
	{
		// Returns true when there is no draggable parent, otherwise the panel's own settled state.
		return !(this.parentDraggable != null) || this.parentDraggable.IsSettled();
	}
}
