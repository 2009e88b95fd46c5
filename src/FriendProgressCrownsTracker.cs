/*
 * Tracks how many crowns each player ID has won, when the last crown was awarded and whether a
 * crown announcement is pending, and persists all three to PlayerPrefs. Awake loads the saved
 * state, and AwardCrown and the ShouldShowCrown setter save everything at once, while reads never
 * touch storage. Award times come from the friend tracker's server clock, and
 * LastCrownAwardedThisWeek compares that time with the current server time by weekly reset period.
 */
using UnityEngine;
using Prime31;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class FriendProgressCrownsTracker : MonoBehaviour 
{
    private const string PlayerCrownDataKey = "PlayerCrownData";
    private const string LastCrownAwardedTimestampKey = "LastCrownAwardedDate";
    private const string ShouldShowCrownKey = "ShouldShowCrown";

    private Dictionary<string, int> playerCrowns = new Dictionary<string, int>();
    /// <summary>
    /// Load in Awake always replaces this, either with the saved time or with tick 0.
    /// </summary>
    private System.DateTime lastCrownAwardedTimestamp = System.DateTime.UtcNow;
    private bool shouldShowCrown = false;
    
    public bool ShouldShowCrown 
    {
        get { return shouldShowCrown; }
        set { shouldShowCrown = value; Save(); }
    }

    void Awake()
    {
        Load();
    }

    public void AwardCrown(string playerID)
    {
        if(!playerCrowns.ContainsKey(playerID)) 
        {
            playerCrowns.Add(playerID, 1);
        } else 
        {
            playerCrowns[playerID]++;
        }
        
        lastCrownAwardedTimestamp = SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow;

        // Set through the field rather than the property, so Save runs once below, not twice.
        shouldShowCrown = true;
        
        Save();
    }

    public int GetCrownCountForPlayer(string playerID)
    {
        if (playerCrowns.ContainsKey(playerID))
        {
            return playerCrowns[playerID];
        }
        
        return 0;
    }

    public bool LastCrownAwardedThisWeek()
    {
        System.TimeSpan timeElapsedSinceStart =  SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow - SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardStartDate;
        // The (int) cast applies to TotalHours before the division, so this is the whole number of
        // reset periods since the leaderboard start; with a 168-hour period and 400 hours elapsed,
        // 400 / 168 = 2.
        int unitsElapsedSinceStart = (int)timeElapsedSinceStart.TotalHours / SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardResetPeriod;

        System.TimeSpan timeElapsedSinceLastCrownAwarded = lastCrownAwardedTimestamp - SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardStartDate;
        int unitsElapsedSinceCrownAwarded = (int)timeElapsedSinceLastCrownAwarded.TotalHours / SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardResetPeriod;

        // Both times are in the same period when their period indexes match: an award 350 hours
        // after start also gives 2, so this returns true; an award at 150 hours gives 0 and
        // returns false.
        return (unitsElapsedSinceCrownAwarded == unitsElapsedSinceStart);
    }

    private void Save()
    {
        string playerCrownDataJSON = Prime31.Json.jsonEncode(playerCrowns);
        PlayerPrefs.SetString(PlayerCrownDataKey, playerCrownDataJSON);

        // Invariant culture keeps the stored text parseable by Load whatever the device's locale.
        PlayerPrefs.SetString(LastCrownAwardedTimestampKey, lastCrownAwardedTimestamp.ToString(CultureInfo.InvariantCulture));

        PlayerPrefs.SetString(ShouldShowCrownKey, shouldShowCrown.ToString());
    }

    private void Load()
    {
        string playerCrownDataJSON = PlayerPrefs.GetString(PlayerCrownDataKey, string.Empty);
        IDictionary result = Prime31.Json.jsonDecode(playerCrownDataJSON) as IDictionary;

        // If the stored text does not decode to a dictionary, the counts in memory are left as
        // they are; entries with null values are skipped.
        if (result != null)
        {
            playerCrowns = new Dictionary<string, int>();

            foreach (string key in result.Keys)
            {
                if (result[key] != null)
                playerCrowns.Add(key, System.Convert.ToInt32(result[key]));
            }
        }

        string lastCrownAwardedString = PlayerPrefs.GetString(LastCrownAwardedTimestampKey, string.Empty);

        if (lastCrownAwardedString != null)
        {
            try
            {
                lastCrownAwardedTimestamp =  System.DateTime.Parse(lastCrownAwardedString, CultureInfo.InvariantCulture);
            } 
            catch 
            {
                // A missing or unparsable timestamp falls back to tick 0, long before any
                // leaderboard start, so LastCrownAwardedThisWeek gets a negative period index that
                // cannot match the current one while server time is after the start.
                lastCrownAwardedTimestamp = new System.DateTime(0);
            }
        }
        else 
        {
            lastCrownAwardedTimestamp = new System.DateTime(0);
        }

        string shouldShowString = PlayerPrefs.GetString(ShouldShowCrownKey, false.ToString());
        // Reads back the text that bool.ToString wrote in Save; with nothing saved, the default is
        // false's own string.
        shouldShowCrown = System.Boolean.Parse(shouldShowString);
    }   
}
