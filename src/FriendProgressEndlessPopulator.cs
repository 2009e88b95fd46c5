/*
 * Shows an endless-mode ranking of friends plus the local player as buttons under this object,
 * ordered by maxEndless. DoPopulate is the entry point: it subscribes ProcessFriend to avatar
 * updates, builds a FilteredFriendList with the endless filter, shader and friend cap, and runs
 * PopulateList; Awake does nothing, so nothing appears before DoPopulate is called. When
 * focusOnLocalPlayer is set, only a window of up to three entries around the local player is
 * shown, and windowPlayerIDs limits later avatar events to that window. Rank and stage labels are
 * written in Update once PopulateList has raised labelsUpdateRequired.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FriendProgressEndlessPopulator : MonoBehaviour 
{
    private FriendTrackerProxy friendList;
    public GameObject uiPrefab;
    public GameObject uiShader;

    public Material shaderPrefabMaterial;

    private FilteredFriendList friends;
    private Shader spriteShader;
    /// <summary>
    /// Zero-based index of the first shown entry; it is added to label positions so that a window
    /// starting mid-list still shows true ranks.
    /// </summary>
    private int rankOffset = 0;
    public bool focusOnLocalPlayer = false;

    public int maxFriends = 20;

    /// <summary>
    /// Set by PopulateList and not cleared, so UpdateLabels rewrites the labels on each frame after
    /// that.
    /// </summary>
    private bool labelsUpdateRequired = false;

    private HashSet<string> windowPlayerIDs = new HashSet<string>();

	// Use this for initialization
	void Awake () 
    {
    }

    void OnDestroy()
    {
        if (friendList != null)
        {
            friendList.OnAvatarUpdated -= ProcessFriend;
        }
    }

    /// <summary>
    /// Avatar updates stop reaching this list while it is disabled; DoPopulate subscribes again.
    /// </summary>
    void OnDisable()
    {
        if (friendList != null)
        {
            friendList.OnAvatarUpdated -= ProcessFriend;
        }
    }
    
    public bool DoAllFriendsHaveAvatarImages
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.DoAllFriendsHaveAvatarImages;
        }
    }

    public void DoPopulate()
    {
        friendList = SingletonBehaviour<FriendTrackerProxy>.Instance;

        if (friendList == null)
        {
        }

        friendList.OnAvatarUpdated += ProcessFriend;

        if (shaderPrefabMaterial != null)
        {
            spriteShader = shaderPrefabMaterial.shader;
        } else
        {
            Debug.LogError("No sprite shader in endless populator. Endless rank may display without profile pictures.");
        }

        friends = new FilteredFriendList(gameObject, uiPrefab, spriteShader, new FriendListFilter_Endless());
        friends.SetLocalUser(friendList.GetLocalUser());
        friends.SetMaxFriends(maxFriends);

        PopulateList();
    }

    void Update()
    {
        if (labelsUpdateRequired)
        {
            UpdateLabels();
        }
    }

    private void UpdateLabels()
    {
        FriendProgressButton[] elements = this.GetComponentsInChildren<FriendProgressButton>();
        // Buttons are ranked by transform name in descending order, so the names given to the
        // buttons decide their positions.
        List<FriendProgressButton> orderedElements = elements.OrderByDescending(x => x.gameObject.transform.name).ToList();

        // Counts down from the button count: with three buttons and rankOffset 1, the first in
        // name order gets 4, then 3, then 2.
        int rank = elements.Length;

        // Run through each button and set its stage and position labels
        foreach (FriendProgressButton frontendElement in orderedElements) 
        {
            FriendProgressItem elementItem = frontendElement.item;

            // Friend progress level
            Transform statItem = frontendElement.gameObject.transform.FindChild("Label_Stage");
            UILabel statItemText = statItem.GetComponent<UILabel>();
            statItemText.text = string.Format("{0}", StageToString(elementItem.maxEndless));
            statItemText.MarkAsChanged();

            // Endless position
            Transform positionItem = frontendElement.gameObject.transform.FindChild("Label_Position");
            UILabel positionItemText = positionItem.GetComponent<UILabel>();
            positionItemText.text = string.Format("{0}", rank + rankOffset);
            positionItemText.MarkAsChanged();

            frontendElement.endlessRank = rank + rankOffset;

            rank--;
        }
    }

    private void PopulateList()
    {
        List<FriendProgressItem> friends = friendList.FriendsWithEndless();
        FriendProgressItem localUser = friendList.GetLocalUser();

        // The local player is appended to the list returned by the tracker before sorting, so it
        // is ranked among the friends.
        friends.Add(localUser);

        // Highest maxEndless comes first, and this order defines the ranks used for the
        // local-player window.
        List<FriendProgressItem> orderedFriends = friends.OrderByDescending(x => x.maxEndless).ToList();

        if (focusOnLocalPlayer)
        {
            ProcessFromLocalPlayerOnly(orderedFriends, localUser.playerID);
        } else
        {
            foreach (FriendProgressItem i in orderedFriends)
            {
                ProcessFriend(i);
            }
        }

        UIGrid grid = gameObject.GetComponent<UIGrid>();
        if (grid != null) {
            grid.sorted = true;
            grid.repositionNow = true;
        }

        labelsUpdateRequired = true;
        
        // After the filtered list has created the buttons, each one gets its profile image
        // material and a name label.
        FriendProgressButton[] elements = base.GetComponentsInChildren<FriendProgressButton>();
        foreach(FriendProgressButton button in elements)
        {
            if(button == null)
                continue;
            
            FriendProgressItem friend = button.item;
            if(friend == null)
                continue;
            
            Transform buttonTransform = button.gameObject.transform;
            
            Transform profileImageObj = buttonTransform.FindChild("IMG_FRIEND");
            if(profileImageObj != null)
            {
                SetNewAtlasMaterial(profileImageObj, friend);
            }
            
            Transform nameTextObj = buttonTransform.FindChild("Label_Name");
            if(nameTextObj != null)
            {
                UILabel nameLabel = nameTextObj.gameObject.GetComponent<UILabel>();
                if(nameLabel != null)
                {
                    // Only the first space-separated word of the name is shown; a name with no
                    // space is shown whole.
                    string[] names = friend.Name.Split(' ');
                    if(names != null && names.Length > 0)
                    {
                        nameLabel.text = names[0];
                    }
                }
            }
        }
    }

    private int DetermineLocalPlayerRank(List<FriendProgressItem> orderedFriendList, string localPlayerID)
    {
        // Returns the one-based position of the local player in the sorted list: for [A, B, me, C]
        // the result is 3, and if the ID is absent it is Count + 1.
        int localPlayerRank = 1;

        foreach (FriendProgressItem friend in orderedFriendList)
        {
            if (!friend.playerID.Equals(localPlayerID))
            {
                localPlayerRank++;
            } else
            {
                break;
            }
        }

        return localPlayerRank;
    }

    public void ProcessFromLocalPlayerOnly(List<FriendProgressItem> orderedFriendList, string localPlayerID)
    {
        int localPlayerRank = DetermineLocalPlayerRank(orderedFriendList, localPlayerID);
        int localPlayerZeroIndex = localPlayerRank - 1;

        // The window starts one entry above the player and spans up to three entries: a player at
        // index 2 of four gives head 1 and tail 4, showing indexes 1 to 3; a player at index 0
        // gives head 0 and tail 3.
        int friendHead = System.Math.Max(localPlayerZeroIndex - 1, 0);
        int friendTail = System.Math.Min(friendHead + 3, orderedFriendList.Count);

        // Keeps displayed positions true: with head 1, the three labels become 2, 3 and 4.
        rankOffset = friendHead;

        // The window IDs are rebuilt before processing, because ProcessFriend checks membership in
        // them.
        windowPlayerIDs.Clear();
        for (int i = friendHead; i < friendTail; i++)
        {
            windowPlayerIDs.Add(orderedFriendList[i].playerID);
            ProcessFriend(orderedFriendList[i]);
        }
    }

    public void ProcessFriend(FriendProgressItem friendItem)
    {
        if (!gameObject.activeInHierarchy) { return; }
        // In focus mode, avatar events for friends outside the current window are ignored.
        if (focusOnLocalPlayer && !windowPlayerIDs.Contains(friendItem.playerID)) { return; }

        friends.ProcessFriend(friendItem);

        UIGrid grid = gameObject.GetComponent<UIGrid>();
        if (grid != null) {
            grid.sorted = true;
            grid.repositionNow = true;
        }
    }
    
    /// <summary>
    /// Acts only when the icon has both a UISprite and a UIAtlas. It then gives that atlas a single
    /// sprite named ProfilePic and a fresh material with spriteShader and the friend's
    /// ProfileImage, so the sprite draws the profile picture.
    /// </summary>
    private void SetNewAtlasMaterial(Transform spriteItemIcon, FriendProgressItem friendItem)
    {
        UISprite s = spriteItemIcon.GetComponent<UISprite>();
        
        if (s != null) 
        {
            UIAtlas atl = spriteItemIcon.GetComponent<UIAtlas>();
            
            if (atl != null) 
            {
                string imgName = "ProfilePic";
                Material mat = new Material(spriteShader);
                // DontSave keeps the runtime material out of saved scenes, and Unity does not
                // destroy such objects when a scene unloads, so they must be destroyed explicitly.
                mat.hideFlags = HideFlags.DontSave;
                mat.mainTexture = friendItem.ProfileImage;
                
                List<UIAtlas.Sprite> _sprites = new List<UIAtlas.Sprite>();
                UIAtlas.Sprite sprite = new UIAtlas.Sprite();
                sprite.name = imgName;
                _sprites.Add(sprite);
                
                s.atlas = atl;
                s.spriteName = imgName;
                s.GetAtlasSprite();
                s.MarkAsChanged();
                
                atl.spriteList = _sprites;
                atl.spriteMaterial = mat;
            }
        }
    }

    private string StageToString(int stage)
    {
        
        // 11, 12 and 13 take "th" before the last-digit rule runs, which would otherwise give
        // 11st, 12nd and 13rd.
        switch (stage)
        {
            case 11:
                return string.Format("{0}th Street", stage);
            case 12:
                return string.Format("{0}th Street", stage);
            case 13:
                return string.Format("{0}th Street", stage);
        }
        
        // Zero or negative values, including the default -1, show the localized NoProgress text.
        if (stage <= 0)
        {
            return Localization.instance.Get("NoProgress");
        }
        
        
        // Example: 21 gives 21st Street, 22 gives 22nd, 24 gives 24th.
        switch (stage % 10)
        {
            case 1:
                return string.Format("{0}st Street", stage);
            case 2:
                return string.Format("{0}nd Street", stage);
            case 3:
                return string.Format("{0}rd Street", stage);
            default:
                return string.Format("{0}th Street", stage);
        }
    }

    /// <summary>
    /// Destroys only children that carry a FriendProgressButton.
    /// </summary>
    private void EmptyList()
    {
        FriendProgressButton[] elements = this.GetComponentsInChildren<FriendProgressButton>();
        foreach (FriendProgressButton element in elements) {
            NGUITools.Destroy(element.gameObject);
        }
    }
}
