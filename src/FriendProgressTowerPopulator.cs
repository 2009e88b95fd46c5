/*
 * Shows the friends on one tower floor through a single FriendProgressTowerItem, which pairs a
 * ribbon populator with a floor label. SetTower and SetFloor only store indices. Start or
 * RefreshGrid then calls PopulateGrid, which clears the populator and passes each friend returned
 * for the stored district, tower and floor to DisplayFriend. Awake points CurrentFloorList at
 * MidList, and every later query and clear goes through CurrentFloorList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FriendProgressTowerItem
{
    public FriendProgressPopulator Populator;
    public UILabel FloorString;
    int selectedFloor;
    public int SelectedFloor
    {
        get
        {
            return selectedFloor;
        }

        set
        {
            selectedFloor = value;
        }
    }
    /// <summary>
    /// Fades the label out only when a positive time is given and a TweenAlpha is already attached,
    /// then clears the ribbon in every case.
    /// </summary>
    public void BlendOut(float BlendOutTime)
    {
        if (BlendOutTime > 0.0f)
        {
            TweenAlpha current = FloorString.gameObject.GetComponent<TweenAlpha>();
            if (current != null)
            {
                current.alpha = 1.0f;
                TweenAlpha.Begin(FloorString.gameObject, BlendOutTime, 0.0f);
            }
        }
        Populator.RemoveAll();
    }
    /// <summary>
    /// Enables the label first so it shows even when no fade runs; a fade from alpha 0 starts only
    /// if a TweenAlpha exists.
    /// </summary>
    public void BlendIn(float BlendInTime)
    {
        FloorString.enabled = true;
        if (BlendInTime > 0.0f)
        {
            TweenAlpha current = FloorString.gameObject.GetComponent<TweenAlpha>();
            if (current != null)
            {
                current.alpha = 0.0f;
                TweenAlpha.Begin(FloorString.gameObject, BlendInTime, 1.0f);
            }
        }
    }
}
public class FriendProgressTowerPopulator : MonoBehaviour
{
    private FriendTrackerProxy friendList;
    public FriendProgressTowerItem MidList;
    public FriendProgressTowerItem CurrentFloorList;
    private int MaxFloorCount;
    private int ActiveFloor;
    private int ActiveTower;
    private int ActiveDistrict;
    private int ListsInUse;
    private void Awake()
    {
        friendList = SingletonBehaviour<FriendTrackerProxy>.Instance;
        ActiveFloor = 0;
        ActiveTower = 0;
        ActiveDistrict = 0;
        CurrentFloorList = MidList;
    }

    public bool DoAllFriendsHaveAvatarImages
    {
        get { return SingletonBehaviour<FriendTrackerProxy>.Instance.DoAllFriendsHaveAvatarImages; }
    }

    private void Start()
    {
        // The label is hidden and the list cleared before the first population.
        if (MidList != null  && MidList.FloorString != null)
        {
            MidList.FloorString.enabled = false;
        }
        ListsInUse = 0;
        float BlendOutTime = 0.0f;
        if (MidList != null)
        {
            MidList.BlendOut(BlendOutTime);
        }
        PopulateGrid();
    }

    private void Update()
    {
    }

    public void SetTower(int districtIndex, int towerIndex, int floorIndex, int floorCount)
    {
        ActiveFloor = floorIndex;
        ActiveTower = towerIndex;
        ActiveDistrict = districtIndex;
        MaxFloorCount = floorCount;
    }
    public void SetFloor(int floorIndex)
    {
        ActiveFloor = floorIndex;
    }
    public void RefreshGrid()
    {
        // A delayed PopulateGrid that is already pending will rebuild the list, so this request is
        // dropped.
        if (IsInvoking("PopulateGrid"))
        {
            return;
        }

        if (ListsInUse > 0)
        {
            float BlendOutTime = 0.0f;

            if (ListsInUse >= 2)
            {
                MidList.BlendOut(BlendOutTime);
            }

            // A positive fade time defers the rebuild until the fade ends; otherwise the grid is
            // rebuilt at once.
            if (BlendOutTime > 0.0f)
            {
                Invoke("PopulateGrid", BlendOutTime);
                return;
            }
        }
        PopulateGrid();
    }
    private void PopulateGrid()
    {
        if (CurrentFloorList.Populator == null)
        {
            return;
        }
        // Clearing first keeps the populator's duplicate and count checks from seeing the previous
        // floor's buttons.
        CurrentFloorList.Populator.RemoveAll();
        List<FriendProgressItem> list = friendList.FriendsInFloor(ActiveDistrict, ActiveTower, ActiveFloor);

        foreach (FriendProgressItem friend in list)
        {
            CurrentFloorList.Populator.DisplayFriend(friend);
        }
    }


    public bool HasAnyFriendsInActiveFloor
    {
        get
        {
            if (CurrentFloorList.Populator == null)
            {
                return false;
            }
            var result = CurrentFloorList.Populator.ItemCount() > 0;

            return result;
        }
    }

    /// <summary>
    /// Counts the buttons actually shown, which the populator caps at its numVisibleButtons, not
    /// every friend on the floor.
    /// </summary>
    public int NumFriendsInActiveFloor
    {
        get
        {
            if (CurrentFloorList.Populator == null)
            {
                return 0;
            }

            return CurrentFloorList.Populator.ItemCount();
        }
    }
    public void OnDisable()
    {
        CurrentFloorList.Populator.RemoveAll();
    }
}
