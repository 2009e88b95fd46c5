/*
 * Lists the local user and every friend that a tower-summary filter for districtID and towerID
 * accepts, as buttons under this object. Awake and OnEnable both connect to the friend proxy,
 * build the filtered list once and pass every known friend to DisplayFriend. Later friend-loaded
 * and avatar-updated events reach the same method. OnDestroy drops those subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendProgressTowerSummaryPopulator : MonoBehaviour
{
    protected FriendTrackerProxy friendList;

    public GameObject uiPrefab;
    public GameObject uiSprite;

    public int districtID;
    public int towerID;

    FilteredFriendList towerFriends;

    void Awake()
    {
        HookupFriendsProxy();

        if (towerFriends == null)
        {
            towerFriends = ConstructFilteredList();
        }
        
        this.PopulateList();
    }

    public void OnEnable()
    {
        HookupFriendsProxy();

        if (towerFriends == null)
        {
            towerFriends = ConstructFilteredList();
        }
        
        this.PopulateList();

    }

    private FilteredFriendList ConstructFilteredList()
    {
        UISprite templateSprite = uiSprite.GetComponent<UISprite>();
        Shader TSTShader = null;
        // Without a template material the shader stays null and is passed on as it is.
        if (templateSprite != null && templateSprite.material != null)
        {
            TSTShader = templateSprite.material.shader;
        }

        FilteredFriendList newList = new FilteredFriendList(gameObject, uiPrefab, TSTShader, new FriendListFilter_TowerSummary(districtID, towerID));
        
        newList.SetLocalUser(friendList.GetLocalUser());

        return newList;
    }

    private void HookupFriendsProxy()
    {
        // The null check keeps the handlers from being attached twice when both Awake and OnEnable
        // run.
        if (friendList == null)
        {
            friendList = SingletonBehaviour<FriendTrackerProxy>.Instance;

            friendList.OnFriendLoaded += DisplayFriend;
            friendList.OnAvatarUpdated += DisplayFriend;
        }
    }
    
    void OnDestroy()
    {
        if (friendList)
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

        List<FriendProgressItem> list = friendList.FriendList();
        foreach(FriendProgressItem friend in list)
        {
            DisplayFriend(friend);
        }
    }

    public void DisplayFriend(FriendProgressItem friend)
    {
        // While inactive, both the initial population and proxy events are ignored.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        towerFriends.ProcessFriend(friend);

        UIGrid grid = gameObject.GetComponent<UIGrid>();
        if (grid)
        {
            // Asks the UIGrid to re-sort and lay out its children on its next update rather than
            // immediately.
            grid.sorted = true;
            grid.repositionNow = true;
        }
    }

    public void EmptyList()
    {
        // Destroys only children that carry a FriendProgressButton; other children stay.
        FriendProgressButton[] list = this.GetComponentsInChildren<FriendProgressButton>();
        foreach(FriendProgressButton item in list)
        {
            NGUITools.Destroy(item.gameObject);
        }
    }

}
