using System;
using System.Collections.Generic;
using System.Globalization;

using Prime31;

/// <summary>
/// Reads the progress server's answer for one player into that player's item. The lifetime
/// progress, the daily gift flags and the server time sit at the top level of the JSON object, the
/// weekly endless progress in its "Weekly" object.
/// </summary>
public class AmazonProgressResponseDecoder : IProgressResponseDecoder
{
	private const string WeeklyProgressKey = "Weekly";
	private const string ServerTimeKey = "ServerTimeUtc";

	private FriendProgressItem progressItem;

	public AmazonProgressResponseDecoder(FriendProgressItem item)
	{
		progressItem = item;
	}

	public void Decode(string response)
	{
		Dictionary<string, object> responseVars = response.dictionaryFromJson();

		// A body that is not a JSON object, such as "null" for a player the server does not know,
		// leaves the item as it was.
		if (responseVars == null)
		{
			return;
		}

		AmazonProgressResponseSubdataDecoder.DecodeLifetimeProgress(progressItem, responseVars);
		AmazonProgressResponseSubdataDecoder.DecodeDailyGifts(progressItem, responseVars);

		object weeklyVars;
		if (responseVars.TryGetValue(WeeklyProgressKey, out weeklyVars) && weeklyVars is Dictionary<string, object>)
		{
			AmazonProgressResponseSubdataDecoder.DecodeWeeklyProgress(progressItem, (Dictionary<string, object>)weeklyVars);
		}

		object serverTime;
		DateTime serverTimestamp;
		if (responseVars.TryGetValue(ServerTimeKey, out serverTime) && serverTime != null
		 && DateTime.TryParse(serverTime.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out serverTimestamp))
		{
			progressItem.serverTimestamp = serverTimestamp;
		}
	}

	public FriendProgressItem GetItem()
	{
		return progressItem;
	}
}
