/*
 * Ties a UI button to one friend entry and gives frontend selector code, through
 * IFrontendSelectorButton, its rank, local-player flag, gift eligibility and gift sending.
 */
using UnityEngine;

public class FriendProgressButton : MonoBehaviour, IFrontendSelectorButton
{
    public FriendProgressItem item;
    /// <summary>
    /// Written by the endless populator when it relabels positions.
    /// </summary>
    public int endlessRank;

    public bool isLocalPlayer = false;

    public int reference_EndlessRank
    {
        get { return endlessRank; }
    }

    public bool reference_LocalPlayer
    {
        get { return isLocalPlayer; }
    }

    public bool reference_CanGiftFriend
    {
        get 
        {
            // True only when the proxy reports no gift to this friend today and the friend is not
            // the local player.
            return !SingletonBehaviour<FriendTrackerProxy>.Instance.HasFriendBeenGiftedToday(item) && !SingletonBehaviour<FriendTrackerProxy>.Instance.IsLocalPlayer(item);    
        }
    }

    public void SendGiftToThisFriend()
    {
        SingletonBehaviour<FriendTrackerProxy>.Instance.RequestGiftSend(item);
    }
}
