/*
 * Keeps a set of NGUI friend buttons as children of an owning object, choosing which friends
 * appear through a FriendListFilter policy. ProcessFriend is the entry point. It asks the policy
 * whether a friend belongs, then renames, refreshes, adds or removes that friend's child, and
 * finally repositions the grid. Membership is found by scanning the owner's FriendProgressButton
 * children, so apart from the local user, the scene hierarchy itself holds the list. Each
 * element's transform name comes from the policy's Describe or DescribeLocal.
 */
using System;
using UnityEngine;

public class FilteredFriendList
{
	/// <summary>
	/// Parent of every button element; each lookup, update and removal scans its
	/// FriendProgressButton children.
	/// </summary>
	private GameObject owningObject;

	/// <summary>
	/// Instantiated as a child for each shown friend; its local scale is copied onto each new
	/// element.
	/// </summary>
	private GameObject uiPrefab;

	/// <summary>
	/// A fresh material is built from this shader for each profile picture; when it is null,
	/// pictures are not applied.
	/// </summary>
	private Shader spriteShader;

	private FriendListFilter policy;

	private int maxFriends = 5;

	/// <summary>
	/// Set by SetLocalUser; an element whose player ID matches this one is named with DescribeLocal
	/// instead of Describe.
	/// </summary>
	private FriendProgressItem localUser;

	public FilteredFriendList(GameObject owner, GameObject prefab, Shader shader, FriendListFilter filter)
	{
		this.owningObject = owner;
		this.uiPrefab = prefab;
		this.spriteShader = shader;
		this.policy = filter;
	}

	public void SetLocalUser(FriendProgressItem playerItem)
	{
		// The local user is stored before being processed, so the add path already names their
		// element with DescribeLocal.
		this.localUser = playerItem;
		this.ProcessFriend(playerItem);
	}

	public int CountDisplayedFriends()
	{
		// By default GetComponentsInChildren skips inactive objects, so hidden elements are not
		// counted.
		FriendProgressButton[] componentsInChildren = this.owningObject.GetComponentsInChildren<FriendProgressButton>();
		return componentsInChildren.Length;
	}

	public void SetMaxFriends(int newMaximum)
	{
		this.maxFriends = newMaximum;
	}

	private void RemoveRandomFriend()
	{
		FriendProgressButton componentInChildren = this.owningObject.GetComponentInChildren<FriendProgressButton>();
		NGUITools.Destroy(componentInChildren.gameObject);
	}

	public void ProcessFriend(FriendProgressItem friend)
	{
		// While the owner is inactive in the hierarchy, the call returns at once, so no element is
		// changed or repositioned.
		if (!this.owningObject.activeInHierarchy)
		{
			return;
		}
		// Being logged out hides everyone, including the local user, whatever the filter says.
		bool showFriend = this.policy.FilterFriend(friend) && FacebookProxy.Instance.IsLoggedIn;
		if (showFriend)
		{
			// Renaming runs before the contains check, so an existing element is renamed from the
			// friend's current progress; for a new friend it finds no match and does nothing.
			this.UpdateElementTransformName(friend);
			if (this.ContainsFriend(friend))
			{
				this.UpdateProfilePicture(friend);
			}
			else
			{
				// This add silently does nothing while the friend has no profile image; a later
				// call, once the image is set, takes this branch again and adds the friend.
				this.AddFriendToDisplay(friend);
			}
		}
		else
		{
			Debug.Log("Friend is removed");
			if (this.ContainsFriend(friend))
			{
				this.RemoveFriendFromDisplay(friend);
			}
		}
		// Runs on every path, even when no element changed.
		this.PositionList();
	}

	private bool ContainsFriend(FriendProgressItem friend)
	{
		FriendProgressButton[] componentsInChildren = this.owningObject.GetComponentsInChildren<FriendProgressButton>();
		foreach (FriendProgressButton friendProgressButton in componentsInChildren)
		{
			// Matches on the player ID stored in each button's item, not on the object reference.
			if (friendProgressButton.item.playerID.Equals(friend.playerID))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Performs no duplicate check of its own; the ContainsFriend test in ProcessFriend is what
	/// keeps one element per player ID.
	/// </summary>
	public void AddFriendToDisplay(FriendProgressItem friend)
	{
		if (friend.ProfileImage == null)
		{
			return;
		}
		GameObject newElement = NGUITools.AddChild(this.owningObject, this.uiPrefab);
		if (this.localUser != null && friend.playerID.Equals(this.localUser.playerID))
		{
			newElement.transform.name = this.policy.DescribeLocal(friend);
		}
		else
		{
			newElement.transform.name = this.policy.Describe(friend);
		}
		// Copies the prefab's scale onto the new child so it matches the prefab's authored size.
		newElement.transform.localScale = this.uiPrefab.transform.localScale;
		// The item assigned here is what ContainsFriend, the update methods and the removal
		// methods compare against.
		FriendProgressButton friendProgressButton = newElement.GetOrCreateComponent<FriendProgressButton>();
		friendProgressButton.item = friend;
		this.SetupButtonVisuals(newElement, friend.ProfileImage);
	}

	/// <summary>
	/// Renames every element carrying this player's ID, so the name follows the friend's latest
	/// progress values.
	/// </summary>
	private void UpdateElementTransformName(FriendProgressItem friend)
	{
		FriendProgressButton[] componentsInChildren = this.owningObject.GetComponentsInChildren<FriendProgressButton>();
		foreach (FriendProgressButton friendProgressButton in componentsInChildren)
		{
			if (friendProgressButton.item.playerID.Equals(friend.playerID))
			{
				Transform buttonTransform = friendProgressButton.gameObject.transform;
				if (this.localUser != null && friend.playerID.Equals(this.localUser.playerID))
				{
					buttonTransform.name = this.policy.DescribeLocal(friend);
				}
				else
				{
					buttonTransform.name = this.policy.Describe(friend);
				}
			}
		}
	}

	/// <summary>
	/// Reapplies the picture to each element with this ID; SetupButtonVisuals skips the work when
	/// the texture is already in place.
	/// </summary>
	private void UpdateProfilePicture(FriendProgressItem friend)
	{
		FriendProgressButton[] componentsInChildren = this.owningObject.GetComponentsInChildren<FriendProgressButton>();
		foreach (FriendProgressButton friendProgressButton in componentsInChildren)
		{
			if (friendProgressButton.item.playerID.Equals(friend.playerID))
			{
				this.SetupButtonVisuals(friendProgressButton.gameObject, friend.ProfileImage);
			}
		}
	}

	/// <summary>
	/// Finds the child named IMG_FRIEND and gives its UITexture a new material with the friend's
	/// texture. A null texture, a missing UITexture or shader, or an unchanged texture leaves the
	/// element as it is.
	/// </summary>
	private void SetupButtonVisuals(GameObject newElement, Texture friendTexture)
	{
		if (friendTexture == null)
		{
			return;
		}
		Transform elementTransform = newElement.transform;
		Transform imageTransform = elementTransform.FindChild("IMG_FRIEND");
		UITexture imageTexture = imageTransform.GetComponent<UITexture>();
		if (imageTexture != null && this.spriteShader != null && imageTexture.mainTexture != friendTexture)
		{
			Material material = new Material(this.spriteShader);
			// DontSave keeps this runtime-built material from being saved with the scene.
			material.hideFlags = HideFlags.DontSave;
			material.mainTexture = friendTexture;
			imageTexture.mainTexture = friendTexture;
			imageTexture.material = material;
			imageTexture.MarkAsChanged();
		}
	}

	private void RemoveLowestNonLocalPlayer()
	{
		// Starts from a placeholder at tower 100 and floor 100, so any friend below that level
		// replaces it. If no button qualifies, the removal searches for the placeholder's ID
		// instead.
		FriendProgressItem friendProgressItem = new FriendProgressItem("x", "x", "x");
		friendProgressItem.maxDistrict = 100;
		friendProgressItem.maxTower = 100;
		friendProgressItem.maxFloor = 100;
		FriendProgressButton[] componentsInChildren = this.owningObject.GetComponentsInChildren<FriendProgressButton>();
		foreach (FriendProgressButton friendProgressButton in componentsInChildren)
		{
			// Only considers buttons when a local user is set, and skips that user, so the local
			// player is never chosen here.
			if (this.localUser != null && !friendProgressButton.item.playerID.Equals(this.localUser.playerID))
			{
				// The lowest tower wins, then the lowest floor. For example, tower 3 floor 2 beats
				// both tower 3 floor 5 and tower 4 floor 1. District is not compared.
				if (friendProgressButton.item.maxTower < friendProgressItem.maxTower)
				{
					friendProgressItem = friendProgressButton.item;
				}
				else if (friendProgressButton.item.maxTower == friendProgressItem.maxTower && friendProgressButton.item.maxFloor < friendProgressItem.maxFloor)
				{
					friendProgressItem = friendProgressButton.item;
				}
				else if (friendProgressButton.item.maxTower == friendProgressItem.maxTower && friendProgressButton.item.maxFloor == friendProgressItem.maxFloor && string.Compare(friendProgressButton.item.playerID, friendProgressItem.playerID, true) > 0)
				{
					friendProgressItem = friendProgressButton.item;
				}
			}
		}
		this.RemoveFriendFromDisplay(friendProgressItem);
	}

	public void RemoveFriendFromDisplay(FriendProgressItem friend)
	{
		FriendProgressButton[] componentsInChildren = this.owningObject.GetComponentsInChildren<FriendProgressButton>();
		foreach (FriendProgressButton friendProgressButton in componentsInChildren)
		{
			// Destroys every element with this player ID, so duplicates are cleared too.
			if (friendProgressButton.item.playerID.Equals(friend.playerID))
			{
				NGUITools.Destroy(friendProgressButton.gameObject);
			}
		}
	}

	public void PositionList()
	{
		// Only repositions when the owner has a UIGrid; otherwise elements stay where they were
		// placed.
		if (this.owningObject.GetComponent<UIGrid>())
		{
			this.owningObject.GetComponent<UIGrid>().Reposition();
		}
	}
}
