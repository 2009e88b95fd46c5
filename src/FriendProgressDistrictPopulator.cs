/*
 * Fills this object's children with buttons for friends who pass a district filter. It does this
 * through a FilteredFriendList built once with the filter for districtID, the uiPrefab and the
 * shader from uiSprite. The friend tracker's loaded and avatar-updated events both feed
 * DisplayFriend, and OnDestroy unsubscribes them. PopulateList pushes the local user and then
 * every known friend through the same path. DisplayFriend hands each friend to the filtered list
 * and asks any UIGrid on this object to re-sort and reposition.
 */
using UnityEngine;
using System.Collections.Generic;


//
// Implement a filter list
//
// Filter: friends in same district
//
public class FriendProgressDistrictPopulator : MonoBehaviour 
{
    protected FriendTrackerProxy friendList;
    public GameObject uiPrefab;
    public GameObject uiSprite;
    public int districtID = 1;

    private FilteredFriendList districtFriends;

	// Use this for initialization
	void Awake () 
    {
        // Awake and OnEnable both populate, so on the first activation every friend goes through
        // the filtered list twice.
        friendList = SingletonBehaviour<FriendTrackerProxy>.Instance;

        if (friendList == null) {
        }

        friendList.OnFriendLoaded += DisplayFriend;
        friendList.OnAvatarUpdated += DisplayFriend;

        if (districtFriends == null)
        {
            districtFriends = ConstructFilteredList();
        }

        if (transform.GetChildCount() > 0) {
        }

        PopulateList();
	}

    public void OnEnable()
    {
        if (districtFriends == null)
        {
            districtFriends = ConstructFilteredList();
        }
        PopulateList();
    }

    FilteredFriendList ConstructFilteredList()
    {
        UISprite spriteItemIcon = uiSprite.GetComponent<UISprite>();
        Shader spriteShader = null;
        // A null shader is passed on when the sprite has no material.
        if (spriteItemIcon != null && spriteItemIcon.material != null)
        {
            spriteShader = spriteItemIcon.material.shader;
        }

        FilteredFriendList newFilteredList = new FilteredFriendList(gameObject, uiPrefab, spriteShader, new FriendListFilter_District(districtID));
        newFilteredList.SetLocalUser(friendList.GetLocalUser());

        return newFilteredList;
    }

    void OnDestroy()
    {
        if (friendList != null)
        {
            friendList.OnFriendLoaded -= DisplayFriend;
            friendList.OnAvatarUpdated -= DisplayFriend;
        }
    }
    
    private void PopulateList()
    {
        FriendProgressItem localUser = friendList.GetLocalUser();

        if (localUser != null)
        {
            DisplayFriend(localUser);
        }
        
        List<FriendProgressItem> friends = friendList.FriendList();
        foreach (FriendProgressItem i in friends) {
            DisplayFriend(i);
        }
	}

    public void DisplayFriend(FriendProgressItem friendItem)
    {
        // Event calls that arrive while the panel is hidden are dropped; OnEnable repopulates when
        // it shows again.
        if (!gameObject.activeInHierarchy) { return; }

        districtFriends.ProcessFriend(friendItem);

        UIGrid grid = gameObject.GetComponent<UIGrid>();
        if (grid) 
        {
            grid.sorted = true;
            grid.repositionNow = true;
        }
    }
    
    /// <summary>
    /// Removes only children that carry a FriendProgressButton.
    /// </summary>
    public void EmptyList()
    {
        FriendProgressButton[] elements = this.GetComponentsInChildren<FriendProgressButton>();
        foreach (FriendProgressButton element in elements) {
            NGUITools.Destroy(element.gameObject);
        }
    }
}
