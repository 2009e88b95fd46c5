/*
 * Copies values from a parsed server reply onto a FriendProgressItem, with one static method for
 * each group of fields: lifetime maxima, weekly endless results for the current and previous week,
 * and three gift-waiting flags. Each method walks every key and compares it against a fixed set of
 * names. It converts matching values from their string form. Unknown keys are skipped, so fields
 * missing from the dictionary keep the values they had before. The class is abstract and holds
 * only static methods, so it is called without an instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Prime31;

abstract public class AmazonProgressResponseSubdataDecoder
{
	public static void DecodeLifetimeProgress(FriendProgressItem progressItem, Dictionary<string, object> responseVars)
	{
		foreach (KeyValuePair<string, object> kvp in responseVars)
		{
			switch (kvp.Key.ToString())
			{
				case "MaxDistrict":
					// Convert.ToInt32 throws FormatException for non-numeric text and
					// OverflowException outside the Int32 range. The exception ends the loop,
					// leaving keys read earlier already applied.
					progressItem.maxDistrict	= Convert.ToInt32(kvp.Value.ToString());
					break;

				case "MaxTower":
					progressItem.maxTower		= Convert.ToInt32(kvp.Value.ToString());
					break;
					
				case "MaxFloor":
					progressItem.maxFloor		= Convert.ToInt32(kvp.Value.ToString());
					break;

				case "MaxEndless":
					progressItem.maxEndless		= Convert.ToInt32(kvp.Value.ToString());
					break;
			}
		}
	}

	public static void DecodeWeeklyProgress(FriendProgressItem progressItem, Dictionary<string, object> responseVars)
	{
		foreach (KeyValuePair<string, object> kvp in responseVars)
		{
			switch (kvp.Key.ToString())
			{
				case "MaxEndless":
					progressItem.weeklyEndless					= Convert.ToInt32(kvp.Value.ToString());
					break;

				case "EnemiesKilled":
					progressItem.weeklyEndlessEnemiesKilled		= Convert.ToInt32(kvp.Value.ToString());
					break;

				case "PerksUsed":
					progressItem.weeklyEndlessPerksUsed			= Convert.ToInt32(kvp.Value.ToString());
					break;

				case "UpdatedAt":
					// The text is parsed with the invariant culture and then only relabelled as
					// UTC. SpecifyKind does not shift the clock value.
					progressItem.weeklyEndlessSubmitTimestamp	= DateTime.SpecifyKind(Convert.ToDateTime(kvp.Value.ToString(), CultureInfo.InvariantCulture), DateTimeKind.Utc);
					break;

				case "LastMaxEndless":
					progressItem.lastWeeklyEndless				= Convert.ToInt32(kvp.Value.ToString());
					break;

				case "LastEnemiesKilled":
					progressItem.lastWeeklyEndlessEnemiesKilled	= Convert.ToInt32(kvp.Value.ToString());
					break;

				case "LastPerksUsed":
					progressItem.lastWeeklyEndlessPerksUsed		= Convert.ToInt32(kvp.Value.ToString());
					break;

				case "LastUpdatedAt":
					progressItem.lastWeeklyEndlessSubmitTimestamp = DateTime.SpecifyKind(Convert.ToDateTime(kvp.Value.ToString(), CultureInfo.InvariantCulture), DateTimeKind.Utc);
					break;
			}
		}
	}

	public static void DecodeDailyGifts(FriendProgressItem progressItem, Dictionary<string, object> responseVars)
	{
		foreach (KeyValuePair<string, object> kvp in responseVars)
		{
			switch (kvp.Key.ToString())
			{
				case "Gift1Waiting":
					// Convert.ToBoolean on a string accepts only "True" or "False" in any letter
					// case; values such as "1" throw FormatException.
					progressItem.gift1Waiting	= Convert.ToBoolean(kvp.Value.ToString());
					break;
					
				case "Gift2Waiting":
					progressItem.gift2Waiting	= Convert.ToBoolean(kvp.Value.ToString());
					break;

				case "Gift3Waiting":
					progressItem.gift3Waiting	= Convert.ToBoolean(kvp.Value.ToString());
					break;
			}
		}
	}
}
