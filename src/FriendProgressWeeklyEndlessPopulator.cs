/*
 * Builds a weekly endless leaderboard of friends and the local player, for this week or for last
 * week depending on lastWeeksData. Nothing happens until DoPopulate is called: it subscribes to
 * avatar updates, picks the matching filter and builds a FilteredFriendList before PopulateList
 * fills it. PopulateList sorts everyone by a sort string and shows either the top maxFriends or a
 * three-row window around the local player, then sets icons and first names. Rank and stage labels
 * are written on the next Update. Later avatar updates come back through ProcessFriend, which the
 * window's player IDs gate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendProgressWeeklyEndlessPopulator : MonoBehaviour
{
    private FriendTrackerProxy friendList;
    FilteredFriendList friends;

    /// <summary>
    /// Cap passed to the filtered list and used as the display limit in PopulateList.
    /// </summary>
    public int maxFriends = 20;

    public GameObject uiPrefab;

    private Shader spriteShader;
    public GameObject uiShader;
    public Material shaderPrefabMaterial;



    public bool focusOnLocalPlayer;
    public bool lastWeeksData;



    /// <summary>
    /// Index of the first row in the local-player window; it is added to every rank so the window
    /// shows true positions.
    /// </summary>
    int rankOffset;

    /// <summary>
    /// Player IDs inside the current window; while focusOnLocalPlayer is set, ProcessFriend ignores
    /// everyone else.
    /// </summary>
    HashSet<string> windowPlayerIDs = new HashSet<string>();

    public void DoPopulate()
    {
        friendList = SingletonBehaviour<FriendTrackerProxy>.Instance;

        friendList.SanityCheckGiftList();

        friendList.OnAvatarUpdated += ProcessFriend;

        if (shaderPrefabMaterial != null)
        {
            spriteShader = shaderPrefabMaterial.shader;
        }
        else
        {
            Debug.LogError("No sprite shader in weekly endless populator. Endless rank may display without profile pictures.");
        }

        FriendListFilter filter;
        if (lastWeeksData)
        {
            filter = new FriendListFilter_LastWeeksEndless();
        }
        else
        {
            filter = new FriendListFilter_WeeklyEndless();
        }

        friends = new FilteredFriendList(gameObject, uiPrefab, spriteShader, filter);
        friends.SetLocalUser(friendList.GetLocalUser());
        friends.SetMaxFriends(maxFriends);
        
        PopulateList();
    }

    public bool DoAllFriendsHaveAvatarImages
    {
        get { return SingletonBehaviour<FriendTrackerProxy>.Instance.DoAllFriendsHaveAvatarImages; }
    }

    void OnDestroy()
    {
        if (friendList == null)
        {
            return;
        }

        friendList.OnAvatarUpdated -= ProcessFriend;
    }

    /// <summary>
    /// Unsubscribing here as well as in OnDestroy stops avatar updates from reaching a disabled
    /// list.
    /// </summary>
    void OnDisable()
    {
        if (friendList == null)
        {
            return;
        }

        friendList.OnAvatarUpdated -= ProcessFriend;
    }

    bool labelsUpdateRequired = false;

    void Update()
    {
        if (labelsUpdateRequired)
        {
            UpdateLabels();
            labelsUpdateRequired = false;
        }
    }

    void UpdateLabels()
    {
        FriendProgressButton[] allButtons = GetComponentsInChildren<FriendProgressButton>();
        // Buttons are ranked by descending transform name: value starts at the button count and
        // falls by one per button. With three buttons and rankOffset 0 they get 3, 2 and 1; with
        // last week's data they get 4, 3 and 2, matching the skipped first entry.
        List<FriendProgressButton> allButtonsAsList = allButtons.OrderByDescending(x => x.gameObject.transform.name).ToList();

        int value = allButtons.Length;

        if (lastWeeksData)
        {
            value += 1;
        }

        foreach (FriendProgressButton button in allButtonsAsList)
        {
            FriendProgressItem friend = button.item;

            int endlessLevel = lastWeeksData ? friend.lastWeeklyEndless : friend.weeklyEndless;

            Transform endlessLabelTransform = button.gameObject.transform.FindChild("Label_Stage");
            UILabel endlessLabel = endlessLabelTransform.GetComponent<UILabel>();
            endlessLabel.text = string.Format("{0}", StageToString(endlessLevel));
            endlessLabel.MarkAsChanged();



            Transform rankLabelTransform = button.gameObject.transform.FindChild("Label_Position");
            UILabel rankLabel = rankLabelTransform.GetComponent<UILabel>();
            // A friend with no stage shows "-", but endlessRank is still set.
            rankLabel.text = endlessLevel > 0 ? string.Format("{0}", (value + rankOffset)) : "-";
            rankLabel.MarkAsChanged();


            button.endlessRank = value + rankOffset;
            value -= 1;
        }
    }

    void PopulateList()
    {
        EmptyList();
        
        List<FriendProgressItem> allFriends = friendList.AllFriends();
        FriendProgressItem localPlayer = friendList.GetLocalUser();


        // The local player joins the list so it is ranked alongside friends.
        allFriends.Add(localPlayer);

        // Ascending sort-string order; the entry at index 0 is treated as rank 1.
        List<FriendProgressItem> allFriendsAsList = allFriends.OrderBy(x => GetSortString(x)).ToList();

        if (focusOnLocalPlayer)
        {
            ProcessFromLocalPlayerOnly(allFriendsAsList, localPlayer.playerID);
        }
        else
        {
            int index = 0;
            bool localPlayerFoundOnDisplay = false;

            foreach(FriendProgressItem item in allFriendsAsList)
            {
                // For last week's data the first sorted entry is never shown, and since index
                // still counts it, at most maxFriends - 1 entries appear.
                if (lastWeeksData && index == 0)
                {
                    //skip the first
                    index++;

                    if (item == localPlayer)
                    {
                        localPlayerFoundOnDisplay = true;
                    }

                    continue;
                }

                if (index < maxFriends)
                {
                    ProcessFriend(item);

                    if (item == localPlayer)
                    {
                        localPlayerFoundOnDisplay = true;
                    }
                }

                index++;
            }

            //if we didn't display the local player on the list, then remove the last entry
            if (localPlayerFoundOnDisplay == false
                    && allFriendsAsList.Count >= maxFriends)
            {
                friends.RemoveFriendFromDisplay(allFriendsAsList[maxFriends-1]);
            }
        }

        UIGrid grid = gameObject.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.sorted = true;
            grid.repositionNow = true;
        }



        // Labels are written on the next Update rather than here.
        labelsUpdateRequired = true;
        
        FriendProgressButton[] everything = this.GetComponentsInChildren<FriendProgressButton>();
        foreach (FriendProgressButton item in everything)
        {
            if (item == null)
            {
                continue;
            }

            FriendProgressItem savedFriendItem = item.item;
            if (savedFriendItem == null)
            {
                continue;
            }

            Transform parent = item.gameObject.transform;

            Transform iconTransform = parent.FindChild("IMG_FRIEND");
            if (iconTransform != null)
            {
                SetNewAtlasMaterial(iconTransform, savedFriendItem);
            }

            Transform nameTransform = parent.FindChild("Label_Name");
            if (nameTransform != null)
            {
                UILabel nameLabel = nameTransform.gameObject.GetComponent<UILabel>();
                if (nameLabel != null)
                {
                    // Only the first space-separated word of the name is shown.
                    string[] names = savedFriendItem.Name.Split(' ');
                    if (names != null && names.Length > 0)
                    {
                        nameLabel.text = names[0];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the one-based position of the first entry matching localPlayerID, or Count + 1 if
    /// there is none.
    /// </summary>
    int DetermineLocalPlayerRank(List<FriendProgressItem> orderedFriendList, string localPlayerID)
    {
        int result = 1;
        foreach (FriendProgressItem item in orderedFriendList)
        {
            if (!item.playerID.Equals(localPlayerID))
            {
                result += 1;
            }
            else
            {
                break;
            }
        }

        return result;
    }

    public void ProcessFromLocalPlayerOnly(List<FriendProgressItem> orderedFriendList, string localPlayerID)
    {
        int rank = DetermineLocalPlayerRank(orderedFriendList, localPlayerID);

        int rankIndex = rank - 1; //entries are ordered with the #1 at index 0

        // The window starts one row above the player and spans up to three rows: rank 5 shows
        // ranks 4 to 6, rank 1 shows ranks 1 to 3, and an absent player (rank Count + 1) shows
        // only the last entry.
        int firstIndex = Math.Max(rankIndex - 1, 0);
        int lastIndex = Math.Min(firstIndex + 3, orderedFriendList.Count);

        rankOffset = firstIndex;
        windowPlayerIDs.Clear();
        for (int i = firstIndex; i < lastIndex; i++)
        {
            windowPlayerIDs.Add(orderedFriendList[i].playerID);
            ProcessFriend(orderedFriendList[i]);
        }
    }

    public void ProcessFriend(FriendProgressItem friendItem)
    {
        // Events that arrive while the object is inactive are ignored.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (focusOnLocalPlayer && !windowPlayerIDs.Contains(friendItem.playerID))
        {
            return;
        }

        friends.ProcessFriend(friendItem);

        UIGrid grid = gameObject.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.sorted = true;
            grid.repositionNow = true;
        }
    }

    private void SetNewAtlasMaterial(Transform spriteItemIcon, FriendProgressItem friendItem)
    {
        UISprite templateSprite = spriteItemIcon.GetComponent<UISprite>();
        if (templateSprite != null)
        {
            // Needs both a UISprite and a UIAtlas on the icon transform; otherwise the icon is
            // left unchanged.
            UIAtlas originalAtlas = spriteItemIcon.GetComponent<UIAtlas>();
            if (originalAtlas != null)
            {
                string fakeSpriteName = "ProfilePic";

                #region process material
                Material playerMatHandler = new Material(spriteShader);
                playerMatHandler.hideFlags = HideFlags.DontSave;
                playerMatHandler.mainTexture = friendItem.ProfileImage;
                #endregion

                List<UIAtlas.Sprite> atlasContainer = new List<UIAtlas.Sprite>();
                UIAtlas.Sprite atlasSprite = new UIAtlas.Sprite();
                atlasSprite.name = fakeSpriteName;
                atlasContainer.Add(atlasSprite);

                templateSprite.atlas = originalAtlas;
                templateSprite.spriteName = fakeSpriteName;
                templateSprite.GetAtlasSprite();
                templateSprite.MarkAsChanged();

                // The atlas's sprite list is replaced by this single sprite entry, and its
                // material by one that shows the friend's picture through spriteShader.
                originalAtlas.spriteList = atlasContainer;
                originalAtlas.spriteMaterial = playerMatHandler;
            }
        }
    }


    private string StageToString(int stage)
    {
        // 11, 12 and 13 take "th" before the last-digit rule applies: 12 gives "12th Street",
        // while 22 gives "22nd Street".
        switch (stage)
        {
            case 11:
            case 12:
            case 13:
                return string.Format("{0}th Street", stage);
        }

        // Zero or negative stages show the localized no-progress text.
        if (stage <= 0)
            return Localization.instance.Get("NoProgress");

        int digit = stage % 10;
        switch (digit)
        {
            case 1:
                return string.Format("{0}st Street", stage);
            case 2:
                return string.Format("{0}nd Street", stage);
            case 3:
                return string.Format("{0}rd Street", stage);
        }


        return string.Format("{0}th Street", stage);
    }

    private string GetSortString(FriendProgressItem item)
    {
        if (lastWeeksData)
        {
            return item.GetLastWeeksEndlessSortString();
        }

        return item.GetWeeklyEndlessSortString();
    }


    void EmptyList()
    {
        FriendProgressButton[] list = this.GetComponentsInChildren<FriendProgressButton>();
        foreach (FriendProgressButton item in list)
        {
            NGUITools.Destroy(item.gameObject);
        }
    }
}
