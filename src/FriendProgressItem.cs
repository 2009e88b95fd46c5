/*
 * Holds one player's identity and progress: best district, tower and floor, best endless result,
 * and this week's and last week's endless score, enemies killed and perks used. A value of -1
 * means no data; the Has and IsValid checks test for it, and the sort-string methods treat it as
 * zero. The object serializes itself as query strings or JSON for submission and builds
 * fixed-width sort keys for the weekly leaderboards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Globalization;
using MiniJSON;

[System.Serializable]
public class FriendProgressItem 
{
    public string playerID;
    public string idProvider;
    public string Name;
    public bool gift1Waiting;
    public bool gift2Waiting;
    public bool gift3Waiting;

    public Texture ProfileImage;

    /// <summary>
    /// -1 marks progress that is not yet known; HasProgress checks maxDistrict only.
    /// </summary>
    public int maxDistrict = -1;
    public int maxTower = -1;
    public int maxFloor = -1;

    public int maxEndless = -1;
    public int weeklyEndless = -1;
    public int weeklyEndlessEnemiesKilled = -1;
    public int weeklyEndlessPerksUsed = -1;
    public System.DateTime weeklyEndlessSubmitTimestamp = System.DateTime.MinValue;

    public int lastWeeklyEndless = -1;
    public int lastWeeklyEndlessEnemiesKilled = -1;
    public int lastWeeklyEndlessPerksUsed = -1;
    public System.DateTime lastWeeklyEndlessSubmitTimestamp = System.DateTime.MinValue;

    public System.DateTime serverTimestamp = System.DateTime.MinValue;

    /// <summary>
    /// Leaves every progress field at -1, so the player counts as having no progress.
    /// </summary>
    public FriendProgressItem(string inFriendID, string inIdProvider, string inName)
    {
        playerID = inFriendID;
        idProvider = inIdProvider;
        Name = inName;
    }

    /// <summary>
    /// Starts every endless figure at 0 and stamps the weekly submit time from the tracker's server
    /// clock; the last-week timestamp stays at MinValue.
    /// </summary>
    public FriendProgressItem(string inFriendID, string inIdProvider,  string inName, Texture inProfileImage, int District, int Tower, int Floor)
    {
        playerID = inFriendID;
        idProvider = inIdProvider;
        Name = inName;
        ProfileImage = inProfileImage;
        maxDistrict = District;
        maxTower = Tower;
        maxFloor = Floor;
        maxEndless = 0;
        weeklyEndless = 0;
        weeklyEndlessEnemiesKilled = 0;
        weeklyEndlessPerksUsed = 0;
        weeklyEndlessSubmitTimestamp = SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow;
        lastWeeklyEndless = 0;
        lastWeeklyEndlessEnemiesKilled = 0;
        lastWeeklyEndlessPerksUsed = 0;
    }

    public string PlayerIDWithNetwork 
    {
        get
        {
            // For provider p and ID 42 the result is p.42; the JSON payloads use this form, while
            // the query strings use the bare ID.
            return string.Format("{0}.{1}", idProvider, playerID);
        }
    }

    /// <summary>
    /// Produces a query string starting with ? that carries the bare player ID and the best
    /// district, tower, floor and endless values.
    /// </summary>
    public string SerializeToPostData()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("?PlayerID=");
        builder.Append(playerID);
        builder.Append("&NewDistrict=");
        builder.Append(maxDistrict.ToString());
        builder.Append("&NewTower=");
        builder.Append(maxTower.ToString());
        builder.Append("&NewFloor=");
        builder.Append(maxFloor.ToString());
        builder.Append("&NewEndless=");
        builder.Append(maxEndless.ToString());
        
        return builder.ToString();
    }

    public string SerializeWeeklyInfoToPostData()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("?PlayerID=");
        builder.Append(playerID);
        builder.Append("&NewMaxEndless=");
        // The weekly best is sent under the NewMaxEndless name.
        builder.Append(weeklyEndless.ToString());
        builder.Append("&NewEnemiesKilled=");
        builder.Append(weeklyEndlessEnemiesKilled.ToString());
        builder.Append("&NewPerksUsed=");
        builder.Append(weeklyEndlessPerksUsed.ToString());

        return builder.ToString();
    }

    public string SerializeToJSON()
    {
        Dictionary<string, string> serializedData = new Dictionary<string, string> { 
            { "PlayerId", PlayerIDWithNetwork }, 
            { "MaxDistrict", maxDistrict.ToString(CultureInfo.InvariantCulture) }, 
            { "MaxTower", maxTower.ToString(CultureInfo.InvariantCulture) },
            { "MaxFloor", maxFloor.ToString(CultureInfo.InvariantCulture) },
            { "MaxEndless", maxEndless.ToString(CultureInfo.InvariantCulture) },
        };

        // Every value is written as an invariant-culture string, so the payload is the same on any
        // locale.
        return Json.Serialize(serializedData);
    }

    public string SerializeWeeklyInfoToJSON()
    {
        Dictionary<string, string> serializedData = new Dictionary<string, string> { 
            { "PlayerId", PlayerIDWithNetwork }, 
            { "MaxEndless", weeklyEndless.ToString(CultureInfo.InvariantCulture) },
            { "EnemiesKilled", weeklyEndlessEnemiesKilled.ToString(CultureInfo.InvariantCulture) },
            { "PerksUsed", weeklyEndlessPerksUsed.ToString(CultureInfo.InvariantCulture) }
        };

        return Json.Serialize(serializedData);
    }

    public string SerializeGiftClaimRequestToJSON()
    {
        return string.Empty;
    }

	public bool HasProgress()
	{
		if(maxDistrict == -1)
			return false;
		return true;
	}

    public bool HasWeeklyProgress()
    {
        if (weeklyEndless == -1)
            return false;
        return true;
    }

    public bool IsWeeklyInfoValid()
    {
        // Same test as HasWeeklyProgress.
        return !(weeklyEndless == -1);
    }
    
    public bool IsLastWeeksInfoValid()
    {
        return !(lastWeeklyEndless == -1);
    }

    /// <summary>
    /// Uses the same key layout as GetWeeklyEndlessSortString, built from last week's figures.
    /// </summary>
    public string GetLastWeeksEndlessSortString()
    {
        // Missing values (-1) count as 0, so they sort as the weakest result.
        int secondaryMaxEndless = (lastWeeklyEndless == -1)? 0 : lastWeeklyEndless;
        int secondaryEnemiesKilled = (lastWeeklyEndlessEnemiesKilled == -1)? 0 : lastWeeklyEndlessEnemiesKilled;
        int secondaryPerksUsed = (lastWeeklyEndlessPerksUsed == -1)? 0 : lastWeeklyEndlessPerksUsed;

        // Subtract each to allow for reverse order sorting in positions
        return string.Format(CultureInfo.InvariantCulture, "{0:D10}{1:D10}{2:D10}", int.MaxValue - secondaryMaxEndless, int.MaxValue - secondaryEnemiesKilled, secondaryPerksUsed);
    }

    /// <summary>
    /// D10 pads to ten digits, and int.MaxValue has ten, so keys compare correctly as text. Score
    /// and kills are subtracted from int.MaxValue so that higher values sort first, while perks
    /// stay as they are so that fewer perks sort first. Example: score 5, kills 100 and perks 3
    /// give 2147483642, 2147483547 and 0000000003 joined.
    /// </summary>
    public string GetWeeklyEndlessSortString()
    {   
        // A missing weekly score counts as 0, which ranks it below any real score.
        int primaryMaxEndless = (weeklyEndless == -1)? 0 : weeklyEndless;
        int primaryEnemiesKilled = (weeklyEndlessEnemiesKilled == -1)? 0 : weeklyEndlessEnemiesKilled;
        int primaryPerksUsed = (weeklyEndlessPerksUsed == -1)? 0 : weeklyEndlessPerksUsed;

        // Subtract each to allow for reverse order sorting in positions
        return string.Format(CultureInfo.InvariantCulture, "{0:D10}{1:D10}{2:D10}", int.MaxValue - primaryMaxEndless, int.MaxValue - primaryEnemiesKilled, primaryPerksUsed);
    }
}
