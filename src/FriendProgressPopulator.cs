/*
 * Fills a scrolling ribbon with one button per friend and tracks which cell sits at the panel
 * centre. DisplayFriend adds a button, then lays the children out through a UIGrid or a
 * UIInfiniteRibbon. A button is skipped when the list already holds numVisibleButtons or the same
 * player ID. With the infinite ribbon, releasing a drag springs the panel to a cell. Update
 * compares the closest panel position with the last whole cell each frame to play a throttled
 * tick. Each icon gets its own material, which RemoveAll destroys along with the buttons.
 */
using System;
using UnityEngine;

public class FriendProgressPopulator : MonoBehaviour
{
	public GameObject uiPrefab;
	public GameObject uiSprite;

	public int numVisibleButtons = 3;
	
	
	/// <summary>
	/// Part of a cell ignored around the last cell when deciding a tick: with 0.1 the position must
	/// move more than 0.9 cells away from lastPanelPosition.
	/// </summary>
	public float nearbyFraction = .1f;
	
	UIDraggablePanel parentDraggable;
	
	public AudioClip nextTickClip;
	public float minClipRepeatTime;
	
	/// <summary>
	/// Whole cell index last reached; PositionRibbon floors it and Update rounds it after each
	/// tick.
	/// </summary>
	int lastPanelPosition;
	float lastAudioPlayTime;
	private void Awake()
	{
		parentDraggable = transform.parent.GetComponent<UIDraggablePanel>();
	}

	void CallbackDragHasFinished()
	{
		FrontendUtils.SpringPanelToCell(gameObject, parentDraggable);
	}
	

	void Update()
	{
		float position = FrontendUtils.GetClosestPanelPosition(gameObject, parentDraggable);
		// With lastPanelPosition 2 and position 2.95 the gap of 0.95 exceeds 0.9, so a tick may
		// play and the index becomes 3; at 2.5 nothing changes.
		if (Mathf.Abs(position-lastPanelPosition) > 1f-nearbyFraction)
		{
			//play a sound
			if (Time.realtimeSinceStartup >= lastAudioPlayTime + minClipRepeatTime)
			{
				NGUITools.PlaySound(nextTickClip);
				lastAudioPlayTime = Time.realtimeSinceStartup;
			}
			lastPanelPosition = Mathf.RoundToInt(position);
		}
	}


	/// <summary>
	/// Returns the centred button's player ID, or false with an empty string when no button is
	/// centred.
	/// </summary>
	public bool GetCenteredElementTag(out string centerTag)
	{
		FriendProgressButton button = FrontendUtils.GetCenteredElementTag<FriendProgressButton>(gameObject);

		if (button != null)
		{
			centerTag = button.item.playerID;
			return true;
		}

		centerTag = string.Empty;
		return false;
	}
	
	public void MoveElementToCenter(string elementTag)
	{
		string upperElementTag = elementTag.ToUpper();
		
		// Matching ignores case here, unlike the exact Equals in ContainsFriend.
		FrontendUtils.SpringCellToCenter<FriendProgressButton>(gameObject, parentDraggable, x=>x.item.playerID.ToUpper()==upperElementTag);
	}
	
	public bool IsSettled()
	{
		if (parentDraggable != null)
		{
			return parentDraggable.IsSettled();
		}
		else
		{
			return true;
		}
	}


	
			
		void SetupButtonVisuals(GameObject newElement, Texture friendTexture)
		{
			Transform item = newElement.transform;

			Transform iconTransform = item.FindChild("IMG_FRIEND");
			UITexture friendIcon = iconTransform.GetComponent<UITexture>();

			UISprite templateSprite = uiSprite.GetComponent<UISprite>();
			if (friendIcon != null && templateSprite != null)
			{
				Shader TSTShader = templateSprite.material.shader;

				// The material reuses the template sprite's shader but shows the friend's texture;
				// DontSave marks it as created here, so RemoveAll can pick it out and destroy it.
				Material newMaterial = new Material(TSTShader);
				newMaterial.hideFlags = HideFlags.DontSave;
				newMaterial.mainTexture = friendTexture;

				friendIcon.material = newMaterial;
			}

	
		}


	
	public void DisplayFriend(FriendProgressItem friend)
	{
		PopulateRibbon(friend);
		PositionRibbon();
	}

	void PopulateRibbon(FriendProgressItem friend)
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		if (ContainsFriend(friend))
		{
			return;
		}

		// Friends beyond numVisibleButtons are dropped, not queued.
		if (ItemCount() >= numVisibleButtons)
		{
			return;
		}

		GameObject newElement = NGUITools.AddChild(gameObject, uiPrefab);
		newElement.transform.localScale = uiPrefab.transform.localScale;

		FriendProgressButton button = newElement.GetOrCreateComponent<FriendProgressButton>();
		button.item = friend;

		SetupButtonVisuals(newElement, friend.ProfileImage);
	}


	
	bool ContainsFriend(FriendProgressItem friend)
	{
		FriendProgressButton[] list = gameObject.GetComponentsInChildren<FriendProgressButton>();
		foreach (FriendProgressButton button in list)
		{
			if (button.item.playerID.Equals(friend.playerID))
			{
				return true;
			}
		}

		return false;
	}
	

	public void ResetPosition()
	{
		if (parentDraggable != null)
		{
			parentDraggable.ResetPosition();
		}

		if (gameObject.GetComponent<UIGrid>())
		{
			gameObject.GetComponent<UIGrid>().Reposition();
		}
	}
	
	
	void PositionRibbon()
	{
		if (gameObject.GetComponent<UIGrid>())
		{
			gameObject.GetComponent<UIGrid>().Reposition();
		}
		else if (gameObject.GetComponent<UIInfiniteRibbon>())
		{
			gameObject.GetComponent<UIInfiniteRibbon>().Reposition();

			// Only the infinite ribbon snaps to a cell when a drag ends.
			parentDraggable.onDragFinished = CallbackDragHasFinished;
		}
		
		
		lastPanelPosition = Mathf.FloorToInt(FrontendUtils.GetClosestPanelPosition(gameObject, parentDraggable));
	}

	
	public void RemoveAll()
	{
		// Always takes the first child until none remain.
		while (transform.GetChildCount() > 0)
		{
			Transform item = transform.GetChild(0);

			Transform iconTransform = item.FindChild("IMG_FRIEND");
			UITexture friendIcon = iconTransform != null ? iconTransform.GetComponent<UITexture>() : null;
			// Materials created with new are not freed with their GameObject, so the DontSave ones
			// from SetupButtonVisuals are destroyed here.
			if (friendIcon != null && friendIcon.material != null && friendIcon.material.hideFlags == HideFlags.DontSave)
			{
				Destroy(friendIcon.material);
			}

			NGUITools.Destroy(item.gameObject);
		}
	}

    public int ItemCount()
    {
        return transform.GetChildCount();
    }
}
