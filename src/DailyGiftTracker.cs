/*
 * Keeps the player's daily gift state in PlayerPrefs. It holds a status for each of three gift
 * slots, the set of friend IDs sent a gift in the current reset period, and when the last gift was
 * sent. Every mutator changes the in-memory state and then calls Save, which rewrites the whole
 * record as one pipe-separated string. Awake calls Load, which parses that string back and then
 * runs SanityCheckGiftedList. Reset periods come from FriendTrackerProxy: server time minus the
 * entitlement start date, in whole hours, divided by the reset period.
 */
using UnityEngine;

public class DailyGiftTracker : MonoBehaviour 
{
	/// <summary>
	/// Indexed by gift number 0 to 2; a whichGift outside that range throws
	/// IndexOutOfRangeException in every method that takes one.
	/// </summary>
	private GiftClaimStatus[] giftStatuses = new GiftClaimStatus[3];
	private System.Collections.Generic.HashSet<string> friendsGiftedToday = new System.Collections.Generic.HashSet<string>();
	private System.DateTime lastGiftSent;
	private const string GiftTrackerDataKey = "GiftTrackerData";

	void Awake()
	{
		Load();
	}
	
	public bool HasFriendBeenGiftedToday( string friendID )
	{
		return friendsGiftedToday.Contains( friendID );
	}
	
	public void SendGiftToFriend( string friendID )
	{
		// Runs before the add, so a gift sent in a new period starts from an empty list instead of
		// joining the previous period's IDs.
		SanityCheckGiftedList();
		friendsGiftedToday.Add( friendID );
		lastGiftSent = SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow;
		Save();
	}

	public void SanityCheckGiftedList()
	{  	
		System.TimeSpan elapsedNow = SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow - SingletonBehaviour<FriendTrackerProxy>.Instance.DailyGiftEntitlementStartDate;
		// The cast truncates TotalHours before the integer division. For example, 50.9 hours
		// elapsed with a 24-hour period gives 50 / 24 = period 2.
		int currentPeriod = (int)elapsedNow.TotalHours / SingletonBehaviour<FriendTrackerProxy>.Instance.DailyGiftEntitlementResetPeriod;
		
		System.TimeSpan elapsedLastGift = lastGiftSent - SingletonBehaviour<FriendTrackerProxy>.Instance.DailyGiftEntitlementStartDate;
		int lastGiftPeriod = (int)elapsedLastGift.TotalHours / SingletonBehaviour<FriendTrackerProxy>.Instance.DailyGiftEntitlementResetPeriod;
		
    	// Compares period numbers, not durations. A gift sent at hour 47 (period 1) is cleared at
    	// hour 48 (period 2), even though only an hour passed.
    	if( lastGiftPeriod != currentPeriod)
		{
			friendsGiftedToday.Clear();     // invalidate current list of gifted friends
		}
		
		// Saves even when nothing was cleared, so both Load and SendGiftToFriend rewrite the
		// record.
		Save();
	}
	
	public void MarkGiftEligible( int whichGift )
	{
		giftStatuses[whichGift] = GiftClaimStatus.Unclaimed;
		Save();
	}
	
	public void StartClaimGift( int whichGift )
	{
		giftStatuses[whichGift] = GiftClaimStatus.Claiming;
		Save();
	}
	
	public void FinishClaimGift( int whichGift )
	{
		// The reward is granted before the slot becomes Unavailable. If AcceptDailyGift throws,
		// the status stays as it was and nothing is saved.
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance();
		customisationPlayer.AcceptDailyGift( whichGift );
		
		giftStatuses[whichGift] = GiftClaimStatus.Unavailable;
		Save();
	}

	/// <summary>
	/// Ends in the same status as FinishClaimGift, but without granting the reward.
	/// </summary>
	public void CancelClaimGift( int whichGift )
	{
		giftStatuses[whichGift] = GiftClaimStatus.Unavailable;
		Save();
	}

	public bool CanGiftBeCollected( int whichGift )
	{
		return (giftStatuses[whichGift] == GiftClaimStatus.Unclaimed);
	}

	public bool IsGiftInClaimingStatus( int whichGift )
	{
		return (giftStatuses[whichGift] == GiftClaimStatus.Claiming);
	}
	
	private void Load()
	{
		friendsGiftedToday.Clear();
		
		string dataString = PlayerPrefs.GetString( GiftTrackerDataKey );
		if( dataString == string.Empty )
		{
			// First run writes the array's default statuses, no friends and lastGiftSent's default
			// value, so later loads always find a record.
			Save();	// will create default values
			return;
		}
		
		int foundVersion = -1;
		System.DateTime loadedDate = System.DateTime.MinValue;
		string [] substrings = dataString.Split( '|' );
		int numElems = substrings.Length;
		// Walks the tokens as a keyword followed by a fixed number of values. Each case advances
		// ssID past its own values, and an unknown token skips just itself.
		for( int ssID = 0; ssID < numElems; )
		{
			string baseString = substrings[ssID];
			switch( baseString )
			{
			case "Version":
				foundVersion = int.Parse( substrings[ssID + 1] );
				// An out-of-range version is only logged; parsing carries on with the remaining
				// tokens.
				if( foundVersion < 1 || foundVersion > 3 )
				{
					Debug.LogError( "Version number mismatch expected 3 got " + foundVersion );
				}
				ssID += 2;
				break;
			case "GiftStatus":
				int giftID = int.Parse( substrings[ssID+1] );
				giftStatuses[giftID] = (GiftClaimStatus) int.Parse( substrings[ssID+2] );
				ssID += 3;
				break;
			case "GiftedFriend":
				string friendID = substrings[ssID+1];
				friendsGiftedToday.Add( friendID );
				ssID += 2;
				break;
			case "LastGiftSentTime":
				// Invariant culture matches the format Save writes, so the round trip does not
				// depend on the device locale.
				lastGiftSent = System.DateTime.Parse(substrings[ssID+1], System.Globalization.CultureInfo.InvariantCulture);
				ssID += 2;
				break;				
			default:	// skip, unknown/unused
				ssID++;
				break;
			}
		}
		
		// Drops a friend list left over from an earlier period and rewrites the record.
		SanityCheckGiftedList();
	}
	
	private void Save()
	{
		string dataString = string.Empty;
		// Produces, for example,
		// "Version|1|GiftStatus|0|2|GiftStatus|1|0|GiftStatus|2|0|GiftedFriend|abc|LastGiftSentTime|…",
		// which Load reads back token by token.
		dataString += "Version|" + 1;
		for( int gift = 0; gift < giftStatuses.Length; ++ gift )
		{
			dataString += "|GiftStatus|" + gift + "|" + (int)giftStatuses[gift];
		}
		foreach (string user in friendsGiftedToday) 
		{
			dataString += "|GiftedFriend|" + user;
		}
		
		dataString += "|LastGiftSentTime|" + lastGiftSent.ToString(System.Globalization.CultureInfo.InvariantCulture);
		
		PlayerPrefs.SetString( GiftTrackerDataKey, dataString );
	}
}
