/*
 * Builds a scrollable column of friend buttons inside a parent UIDraggablePanel, one child per
 * friend. Each button shows the friend's picture and the district, tower and floor labels looked
 * up from LevelManager. Update plays a tick sound each time the panel scrolls about one cell,
 * rate-limited by minClipRepeatTime. Other code can read the centered friend's ID, spring a given
 * friend to the center, and check whether the panel has settled. DisplayFriend logs a warning,
 * adds one button and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;


public class FriendProgressGlobalPopulator : MonoBehaviour 
{
    protected FriendTrackerProxy friendList;
    public GameObject uiPrefab;
    public GameObject uiSprite;
    public float nearbyFraction = 0.1f;
    public int numVisibleButtons = 3;

    private UIDraggablePanel parentDraggable;
    public AudioClip nextTickClip;
    public float minClipRepeatTime;
    /// <summary>
    /// Panel position at which the last tick was registered.
    /// </summary>
    private int lastPanelPosition;
    private float lastAudioPlayTime;

	// Use this for initialization
	void Awake () 
    {
        friendList = SingletonBehaviour<FriendTrackerProxy>.Instance;

        if (friendList == null) {
        }

        parentDraggable = transform.parent.GetComponent<UIDraggablePanel>();

        if (parentDraggable == null) {
        }

        if (transform.GetChildCount() > 0) {
        }
	}

    void OnDestroy()
    {
        friendList.OnFriendLoaded -= DisplayFriend;
    }
    
    void CallbackDragHasFinished()
    {
        FrontendUtils.SpringPanelToCell(gameObject, parentDraggable);
    }

    // Update is called once per frame
    void Update ()
    {
        // The child count is read once, before the loop starts.
        for (int i = transform.GetChildCount(), j = 0; j < i; j++)
        {
            Transform child = transform.GetChild(j);
            UpdateButtonVisuals(child);
        }
        
        float currPanelPosition = FrontendUtils.GetClosestPanelPosition(gameObject, parentDraggable);
        // A tick fires once the panel moves more than 1 - nearbyFraction from the last tick; with
        // the default 0.1, going from 2 to 2.95 exceeds 0.9.
        if (Mathf.Abs(currPanelPosition - lastPanelPosition) > (1-nearbyFraction)) {

            if(Time.realtimeSinceStartup >= lastAudioPlayTime + minClipRepeatTime){
                NGUITools.PlaySound(nextTickClip);
                lastAudioPlayTime = Time.realtimeSinceStartup;
            }
            
            // Updated even when the sound was skipped by the rate limit, so a throttled move does
            // not tick late; 2.95 rounds to 3.
            lastPanelPosition = Mathf.RoundToInt(currPanelPosition);
        }
    }

    public bool GetCenteredElementTag(out string centerTag)
    {
        FriendProgressButton currFriend = FrontendUtils.GetCenteredElementTag<FriendProgressButton>(gameObject);
        
        if (currFriend != null)
        {
            // The out value is the centered friend's player ID, or an empty string alongside false
            // when no element is centered.
            centerTag = currFriend.item.playerID;
            return true;
        } else 
        {
            centerTag = string.Empty;
            return false;
        }
    }

    public void MoveElementToCenter(string elementTag)
    {
        // Both sides are upper-cased, so IDs match regardless of case.
        string upperElementTag = elementTag.ToUpper();
        FrontendUtils.SpringCellToCenter<FriendProgressButton>(gameObject, parentDraggable, x => x.item.playerID.ToUpper() == upperElementTag);
    }
    
    public bool IsSettled()
    {
        if (parentDraggable != null)
        {
            return parentDraggable.IsSettled();
        }
        
        // With no parent panel there is nothing to wait on, so the panel counts as settled.
        return true;
    }

    private void SetupButtonVisuals(GameObject newElement, Texture friendTexture, int District, int Tower, int Floor)
    {
        Transform t = newElement.transform;
        Transform spriteItemIcon = t.FindChild("IMG_FRIEND");
        UITexture spriteItemText = spriteItemIcon.GetComponent<UITexture>();
        UISprite spriteItemPrefabData = uiSprite.GetComponent<UISprite>();
        
        // The picture is applied only when both the icon's UITexture and the prototype sprite
        // exist; a new material with the prototype's shader carries the friend's texture.
        if (spriteItemText != null && spriteItemPrefabData != null)
        {
            Shader iconShader = spriteItemPrefabData.material.shader;
            Material mat = new Material(iconShader);
            mat.hideFlags = HideFlags.DontSave;
            mat.mainTexture = friendTexture;
            spriteItemText.material = mat;
        }
        
        
        DistrictParameters dp = SingletonBehaviour<LevelManager>.Instance.FindDistrictParameters(District);
        TowerParameters tp = SingletonBehaviour<LevelManager>.Instance.FindTowerParameters(District, Tower);
        
        
        // District and tower labels are left unchanged when LevelManager has no parameters for
        // those values.
        if (dp != null)
        {
            Transform statItem = t.FindChild("Label_DISTRICT");
            UILabel statItemText = statItem.GetComponent<UILabel>();
            statItemText.text = dp.DisplayName;
        }
        
        if (tp != null)
        {
            Transform statItem = t.FindChild("Label_TOWER");
            UILabel statItemText = statItem.GetComponent<UILabel>();
            statItemText.text = tp.TowerDisplayName;
        }

        Transform floorItem = t.FindChild("Label_FLOOR");
        UILabel floorItemText = floorItem.GetComponent<UILabel>();
        // The floor is shown plus one, so a stored floor 0 reads as the localized word followed by
        // :1.
        floorItemText.text = Localization.instance.Get("Floor") + ":" + (Floor +1).ToString();
    }

    private void UpdateButtonVisuals(Transform child)
    {


    }

    public void DisplayFriend(FriendProgressItem friend)
    {
        Debug.LogWarning("Global Populator being ignored");
        PopulateList(friend);
        PositionList();
    }
    
    private void PopulateList()
    {
        List<FriendProgressItem> friends = friendList.FriendList();
        
        foreach (FriendProgressItem i in friends) {
            PopulateList(i);
        }
        PositionList();
    }
    
    private void PopulateList(FriendProgressItem friend)
    {
        // Create the element and perform initial data stuff
        GameObject element = NGUITools.AddChild(gameObject, uiPrefab);
        element.transform.localScale = uiPrefab.transform.localScale;
        
        // 2. Add it to our list
        FriendProgressButton h = element.AddComponent<FriendProgressButton>();
        // This component links the new child to its friend, which GetCenteredElementTag and
        // MoveElementToCenter read back.
        h.item = friend;
        
        // 3. Setup our visuals
        SetupButtonVisuals(element, friend.ProfileImage, friend.maxDistrict, friend.maxTower, friend.maxFloor);
    }
    
    public void ResetPosition() {
        // Resets the panel scroll first, then lays the grid out again if one is present.
        parentDraggable.ResetPosition();
        if (gameObject.GetComponent<UIGrid>()) {
            gameObject.GetComponent<UIGrid>().Reposition();
        }
    }

    private void PositionList()
    {
        if (gameObject.GetComponent<UIGrid>()) {
            gameObject.GetComponent<UIGrid>().Reposition();
        }
        
        // Floored here, while Update rounds; the next tick check measures from this cell.
        lastPanelPosition = Mathf.FloorToInt(FrontendUtils.GetClosestPanelPosition(gameObject, parentDraggable));
    }
    
    public void RemoveAll()
    {
        while (transform.GetChildCount() > 0) {
            Transform child = transform.GetChild(0);
            Transform icon = child.FindChild("IMG_FRIEND");
            UITexture iconTexture = icon != null ? icon.GetComponent<UITexture>() : null;
            // Only DontSave materials, such as the per-button ones SetupButtonVisuals creates, are
            // destroyed here, because Unity does not remove them itself; other materials are left
            // alone.
            if (iconTexture != null && iconTexture.material != null && iconTexture.material.hideFlags == HideFlags.DontSave) {
                Destroy(iconTexture.material);
            }
            NGUITools.Destroy(child.gameObject);
        }
        
        if (transform.GetChildCount() > 0) {
        }
    }
    

}
