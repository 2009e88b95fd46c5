/*
 * Exposes the crown and weekly-leaderboard state held by the FriendTrackerProxy singleton as
 * properties for UI code. Each property reads its value fresh from the proxy on every access
 * instead of caching it. ShowCrown is the only member that writes: it clears the proxy's
 * ShouldShowCrownPanel flag, so ShouldShowCrown reads false afterwards until the proxy sets it
 * again.
 */
using UnityEngine;

public class FriendCrownsContainer : MonoBehaviour
{
    public bool HaveFriendsFinishedLoading
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.DoAllFriendsHaveAvatarImages;
        }
    }

    public bool HasCrownWinningFriend
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.HasCrownWinningFriend;
        }
    }

    public bool CrownWinningFriendIsMe
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.CrownWinningFriendIsMe;
        }
    }
    
    public string CrownWinningFriendName
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.CrownWinningFriendName;
        }
    }

    public Texture CrownWinningFriendPortrait
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.CrownWinningFriendPortrait;
        }
    }
    
    public int CrownWinningFriendRecord
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.CrownWinningFriendRecord;
        }
    }
    
    public int CrownWinningFriendNumCrowns 
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.CrownWinningFriendNumCrowns;
        }
    }

    public int CrownEligibleFriendsCount
    {
        get
        {
            // Calls FriendsWithWeeklyEndless on every read and returns the size of the list it
            // gives back.
            return SingletonBehaviour<FriendTrackerProxy>.Instance.FriendsWithWeeklyEndless().Count;
        }
    }

    public bool ShouldShowCrown
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.ShouldShowCrownPanel;
        }
    }
    
   /// <summary>
   /// This shows nothing itself; it marks the crown panel as seen by clearing the proxy's flag.
   /// </summary>
   public void ShowCrown()
    {
       SingletonBehaviour<FriendTrackerProxy>.Instance.ShouldShowCrownPanel = false;
    }

    public string WeeklyLeaderboardResetTimestamp
    {
        get
        {
            System.TimeSpan timeUntilReset = SingletonBehaviour<FriendTrackerProxy>.Instance.GetTimeUntilNextReset();
            // Formats the time as days:hours:minutes:seconds, each padded to at least two digits,
            // so 1 day 2 h 3 min 4 s gives 01:02:03:04; 100 days would print three day digits.
            return string.Format("{0:00}:{1:00}:{2:00}:{3:00}",
                                        timeUntilReset.Days,
                                        timeUntilReset.Hours,
                                        timeUntilReset.Minutes,
                                        timeUntilReset.Seconds);
        }
    }
}
