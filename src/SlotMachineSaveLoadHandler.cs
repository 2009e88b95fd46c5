/*
 * Keeps the slot machine's counters, free attempt state and usage statistics in memory, and moves
 * them to and from PlayerPrefs. Load first restores the defaults and then reads whatever tag and
 * value pairs are stored, so a tag that is missing or unknown leaves its default in place. Save
 * rewrites every field. Numbers use the invariant culture, and DateTimes and the TimeSpan are
 * written as tick counts. Changes made through the properties stay in memory until Save runs.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Slot machine state kept between sessions: attempts, the free attempt grant and its reward
/// multiplier, and the running totals the analytics report. Stored as one pipe-separated
/// tag|value string in PlayerPrefs.
/// </summary>
public class SlotMachineSaveLoadHandler
{
	/// <summary>
	/// This is the only PlayerPrefs entry the class uses. After Clear deletes it, GetString returns
	/// an empty string, so the next Load keeps the defaults.
	/// </summary>
	private const string SlotMachineSaveKey = "SlotMachineState";

	/// <summary>
	/// Save writes this first. Load skips its value without checking it.
	/// </summary>
	private const int SaveVersion = 1;

	public int attemptsLeft;

	public bool HasUsedFreeAttempt { get; set; }

	public DateTime LastTimeFreeAttemptGiven { get; set; }

	public int FreeAttemptsGiven { get; set; }

	public float RewardMultiplier { get; set; }

	/// <summary>
	/// The first increase also stamps the time of the first open, which the average is measured from.
	/// </summary>
	public int OpenedCount
	{
		get { return openedCount; }
		set
		{
			// Only a step from zero to a positive count stamps the time, so later increases keep
			// the first stamp. Load sets the field directly, bypassing this setter, so a loaded
			// firstTimeOpened is not overwritten.
			if (openedCount == 0 && value > 0)
			{
				firstTimeOpened = DateTime.UtcNow;
			}
			openedCount = value;
		}
	}

	public DateTime LastTimeOpened { get; set; }

	public double MinHoursBetweenOpen { get; set; }

	public double MaxHoursBetweenOpen { get; set; }

	public int OpenedCountInARowWithMultiplier { get; set; }

	public double MinHoursBetweenOpenWithMultiplier { get; set; }

	public double MaxHoursBetweenOpenWithMultiplier { get; set; }

	public TimeSpan AccumulatedTimeOpenWithMultiplier { get; set; }

	public int TotalAmountSlotMachineUsed { get; set; }

	public int TotalSlotCashSpent { get; set; }

	public int TotalSlotCashEarned { get; set; }

	public int TotalSlotGoldEarned { get; set; }

	/// <summary>
	/// Hours from the first open to now, shared out over the gaps between the opens so far.
	/// </summary>
	public float AverageHoursBetweenUses
	{
		get
		{
			if (openedCount < 2)
			{
				return 0.0f;
			}
			// Example: first open 30 hours ago and openedCount 4 gives 30 / 3 = 10 hours, because
			// four opens leave three gaps.
			return (float)((DateTime.UtcNow - firstTimeOpened).TotalHours / (openedCount - 1));
		}
	}

	/// <summary>
	/// The accumulated time covers the gaps from the second open in a row with a multiplier on.
	/// </summary>
	public double AverageHoursBetweenOpenWithMultiplier
	{
		get
		{
			if (OpenedCountInARowWithMultiplier < 2)
			{
				return 0.0;
			}
			// Example: 12 accumulated hours over 4 opens in a row gives 12 / 3 = 4 hours.
			return AccumulatedTimeOpenWithMultiplier.TotalHours / (OpenedCountInARowWithMultiplier - 1);
		}
	}

	private int openedCount;

	/// <summary>
	/// This is set only by the OpenedCount setter or by Load. Until then it holds
	/// DateTime.MinValue.
	/// </summary>
	private DateTime firstTimeOpened;

	public SlotMachineSaveLoadHandler()
	{
		// Because of this, a handler that is never loaded still starts with a multiplier of 1 and
		// min values at double.MaxValue.
		SetDefaults();
	}

	public static void Clear()
	{
		// Only the stored entry goes. Handlers already in memory keep their values, and a later
		// Save on one of them writes the entry again.
		PlayerPrefs.DeleteKey(SlotMachineSaveKey);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// With nothing saved the defaults stay, so the first launch is due a free attempt.
	/// </summary>
	public void Load()
	{
		// Resetting first means tags absent from the string keep their defaults rather than values
		// from an earlier Load.
		SetDefaults();

		string dataString = PlayerPrefs.GetString(SlotMachineSaveKey);
		if (dataString == string.Empty)
		{
			return;
		}

		// Tags and values alternate. None of the values Save writes contains a '|', so the split
		// restores the pairs.
		string[] data = dataString.Split('|');
		int i = 0;
		// A value that fails to parse throws out of Load. Fields read before it stay set, and the
		// rest keep their defaults.
		while (i < data.Length)
		{
			string tag = data[i];
			switch (tag)
			{
				case "Version":
					break;
				case "AttemptsLeft":
					attemptsLeft = int.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "HasUsedFreeAttempt":
					// Save writes the bool by concatenation as "True" or "False", which bool.Parse
					// reads back.
					HasUsedFreeAttempt = bool.Parse(data[i + 1]);
					break;
				case "LastTimeFreeAttemptGiven":
					LastTimeFreeAttemptGiven = ParseTime(data[i + 1]);
					break;
				case "FreeAttemptsGiven":
					FreeAttemptsGiven = int.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "RewardMultiplier":
					RewardMultiplier = float.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "OpenedCount":
					// The field is written directly so the setter does not restamp
					// firstTimeOpened. The FirstTimeOpened tag supplies that time instead.
					openedCount = int.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "FirstTimeOpened":
					firstTimeOpened = ParseTime(data[i + 1]);
					break;
				case "LastTimeOpened":
					LastTimeOpened = ParseTime(data[i + 1]);
					break;
				case "MinHoursBetweenOpen":
					MinHoursBetweenOpen = double.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "MaxHoursBetweenOpen":
					MaxHoursBetweenOpen = double.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "OpenedCountInARowWithMultiplier":
					OpenedCountInARowWithMultiplier = int.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "MinHoursBetweenOpenWithMultiplier":
					MinHoursBetweenOpenWithMultiplier = double.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "MaxHoursBetweenOpenWithMultiplier":
					MaxHoursBetweenOpenWithMultiplier = double.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "AccumulatedTimeOpenWithMultiplier":
					AccumulatedTimeOpenWithMultiplier = TimeSpan.FromTicks(long.Parse(data[i + 1], CultureInfo.InvariantCulture));
					break;
				case "TotalAmountSlotMachineUsed":
					TotalAmountSlotMachineUsed = int.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "TotalSlotCashSpent":
					TotalSlotCashSpent = int.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "TotalSlotCashEarned":
					TotalSlotCashEarned = int.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				case "TotalSlotGoldEarned":
					TotalSlotGoldEarned = int.Parse(data[i + 1], CultureInfo.InvariantCulture);
					break;
				// A value token can also land here, which realigns the loop. Example:
				// "Foo|5|OpenedCount|3" steps over Foo and 5 one token at a time, then reads 3.
				default:
					// Unknown tag: step one token so the load moves on.
					i++;
					continue;
			}
			// Moves past the tag and its value together.
			i += 2;
		}
	}

	public void Save()
	{
		// Fields follow the version in a fixed order. Load needs only the alternation of tags and
		// values, not this order.
		string dataString = "Version|" + SaveVersion;
		dataString += "|AttemptsLeft|" + attemptsLeft.ToString(CultureInfo.InvariantCulture);
		dataString += "|HasUsedFreeAttempt|" + HasUsedFreeAttempt;
		dataString += "|LastTimeFreeAttemptGiven|" + FormatTime(LastTimeFreeAttemptGiven);
		dataString += "|FreeAttemptsGiven|" + FreeAttemptsGiven.ToString(CultureInfo.InvariantCulture);
		dataString += "|RewardMultiplier|" + RewardMultiplier.ToString(CultureInfo.InvariantCulture);
		dataString += "|OpenedCount|" + openedCount.ToString(CultureInfo.InvariantCulture);
		dataString += "|FirstTimeOpened|" + FormatTime(firstTimeOpened);
		dataString += "|LastTimeOpened|" + FormatTime(LastTimeOpened);
		// "R" writes enough digits for double.Parse to return the same value. This keeps the
		// double.MaxValue default of the min fields intact across a save and load.
		dataString += "|MinHoursBetweenOpen|" + MinHoursBetweenOpen.ToString("R", CultureInfo.InvariantCulture);
		dataString += "|MaxHoursBetweenOpen|" + MaxHoursBetweenOpen.ToString("R", CultureInfo.InvariantCulture);
		dataString += "|OpenedCountInARowWithMultiplier|" + OpenedCountInARowWithMultiplier.ToString(CultureInfo.InvariantCulture);
		dataString += "|MinHoursBetweenOpenWithMultiplier|" + MinHoursBetweenOpenWithMultiplier.ToString("R", CultureInfo.InvariantCulture);
		dataString += "|MaxHoursBetweenOpenWithMultiplier|" + MaxHoursBetweenOpenWithMultiplier.ToString("R", CultureInfo.InvariantCulture);
		// The TimeSpan goes out as ticks and comes back through TimeSpan.FromTicks.
		dataString += "|AccumulatedTimeOpenWithMultiplier|" + AccumulatedTimeOpenWithMultiplier.Ticks.ToString(CultureInfo.InvariantCulture);
		dataString += "|TotalAmountSlotMachineUsed|" + TotalAmountSlotMachineUsed.ToString(CultureInfo.InvariantCulture);
		dataString += "|TotalSlotCashSpent|" + TotalSlotCashSpent.ToString(CultureInfo.InvariantCulture);
		dataString += "|TotalSlotCashEarned|" + TotalSlotCashEarned.ToString(CultureInfo.InvariantCulture);
		dataString += "|TotalSlotGoldEarned|" + TotalSlotGoldEarned.ToString(CultureInfo.InvariantCulture);

		PlayerPrefs.SetString(SlotMachineSaveKey, dataString);
		// Writes the preferences to storage now rather than leaving it to Unity.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Min values start at the largest double so the first measured gap replaces them.
	/// </summary>
	private void SetDefaults()
	{
		attemptsLeft = 0;
		HasUsedFreeAttempt = false;
		LastTimeFreeAttemptGiven = DateTime.MinValue;
		FreeAttemptsGiven = 0;
		RewardMultiplier = 1.0f;
		openedCount = 0;
		firstTimeOpened = DateTime.MinValue;
		LastTimeOpened = DateTime.MinValue;
		MinHoursBetweenOpen = double.MaxValue;
		// Max values start at zero, so the first measured gap raises them.
		MaxHoursBetweenOpen = 0.0;
		OpenedCountInARowWithMultiplier = 0;
		MinHoursBetweenOpenWithMultiplier = double.MaxValue;
		MaxHoursBetweenOpenWithMultiplier = 0.0;
		AccumulatedTimeOpenWithMultiplier = TimeSpan.Zero;
		TotalAmountSlotMachineUsed = 0;
		TotalSlotCashSpent = 0;
		TotalSlotCashEarned = 0;
		TotalSlotGoldEarned = 0;
	}

	private static string FormatTime(DateTime time)
	{
		// Ticks drop the DateTime's kind. ParseTime labels every time it reads back as UTC, which
		// matches the DateTime.UtcNow stamp from the OpenedCount setter.
		return time.Ticks.ToString(CultureInfo.InvariantCulture);
	}

	private static DateTime ParseTime(string value)
	{
		return new DateTime(long.Parse(value, CultureInfo.InvariantCulture), DateTimeKind.Utc);
	}
}
