/*
 * Schedules and cancels Android local notifications from a fixed table of notification kinds.
 * Awake fills a seven-entry table that maps each key to the localisation key of its body text.
 * CreateNotification looks the key up, resolves the localised text and schedules it through the
 * Android plugin. It records the returned id per key so ClearNotification can cancel it later.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrontendLocalNotificationManager : SingletonBehaviour<FrontendLocalNotificationManager>
{
	public struct LocalNotificationData
	{
		public string dataKey;

		public string bodyData;

		public string imageData;

		/// <summary>
		/// A fire time is stored for each entry, but the delay given to the scheduler comes from
		/// CreateNotification's own fireTime argument.
		/// </summary>
		public float fireTime;
	}

	private const string SwipeActionLocKey = "IOSSwipe_Fight";

	/// <summary>
	/// Maps a notification key to the id the plugin returned for its latest scheduling.
	/// </summary>
	private Dictionary<string, int> NotificationKeyToId;

	private FrontendLocalNotificationManager.LocalNotificationData[] notificationsAvailable;

	private void Awake()
	{
		this.NotificationKeyToId = new Dictionary<string, int>();
		// FindNotificationData returns the first entry whose key matches, so table order only
		// matters if keys repeat.
		this.notificationsAvailable = new FrontendLocalNotificationManager.LocalNotificationData[7];
		this.notificationsAvailable[0] = default(FrontendLocalNotificationManager.LocalNotificationData);
		this.notificationsAvailable[0].dataKey = "stamina";
		this.notificationsAvailable[0].bodyData = "PUSH_StaminaRefilled";
		this.notificationsAvailable[0].imageData = string.Empty;
		this.notificationsAvailable[0].fireTime = 10f;
		this.notificationsAvailable[1] = default(FrontendLocalNotificationManager.LocalNotificationData);
		this.notificationsAvailable[1].dataKey = "weapon";
		this.notificationsAvailable[1].bodyData = "PUSH_DeliveredGoods";
		this.notificationsAvailable[1].imageData = string.Empty;
		this.notificationsAvailable[1].fireTime = 20f;
		this.notificationsAvailable[2] = default(FrontendLocalNotificationManager.LocalNotificationData);
		this.notificationsAvailable[2].dataKey = "test";
		this.notificationsAvailable[2].bodyData = "PUSH_StaminaRefilled";
		this.notificationsAvailable[2].imageData = string.Empty;
		this.notificationsAvailable[2].fireTime = 10f;
		this.notificationsAvailable[3] = default(FrontendLocalNotificationManager.LocalNotificationData);
		this.notificationsAvailable[3].dataKey = "tattoo";
		this.notificationsAvailable[3].bodyData = "PUSH_TattooPerksExpiring";
		this.notificationsAvailable[3].imageData = string.Empty;
		this.notificationsAvailable[3].fireTime = 10f;
		this.notificationsAvailable[4] = default(FrontendLocalNotificationManager.LocalNotificationData);
		this.notificationsAvailable[4].dataKey = "slotMachineFreeAttempt";
		this.notificationsAvailable[4].bodyData = "PUSH_SlotMachineFreeAttempt";
		this.notificationsAvailable[4].imageData = string.Empty;
		this.notificationsAvailable[4].fireTime = 10f;
		this.notificationsAvailable[5] = default(FrontendLocalNotificationManager.LocalNotificationData);
		this.notificationsAvailable[5].dataKey = "arcadeStamina";
		this.notificationsAvailable[5].bodyData = "PUSH_ArcadeStaminaRefilled";
		this.notificationsAvailable[5].imageData = string.Empty;
		this.notificationsAvailable[5].fireTime = 10f;
		this.notificationsAvailable[6] = default(FrontendLocalNotificationManager.LocalNotificationData);
		this.notificationsAvailable[6].dataKey = "weeklyLeaderboardReset";
		this.notificationsAvailable[6].bodyData = "PUSH_WeeklyLeaderboardReset";
		this.notificationsAvailable[6].imageData = string.Empty;
		this.notificationsAvailable[6].fireTime = 10f;
	}

	private void OnApplicationPause(bool didPause)
	{
	}

	public void ClearAllNotifications()
	{
	}

	public void CreateNotification(string reqdKey, float fireTime)
	{
		// The arcade stamina key is in the table but is never scheduled, because the call returns
		// before any lookup.
		if (reqdKey == "arcadeStamina")
		{
			return;
		}
		FrontendLocalNotificationManager.LocalNotificationData? localNotificationData = this.FindNotificationData(reqdKey);
		if (!localNotificationData.HasValue)
		{
			return;
		}
		string message;
		// Unknown keys, and keys whose body text is missing from the localisation table, schedule
		// nothing.
		if (!Localization.instance.IsStringInDatabase(localNotificationData.Value.bodyData, out message))
		{
			return;
		}
		string title = "FIGHTBACK";
		// The float delay is truncated to whole seconds, e.g. 90.8 becomes 90. The same localised
		// text fills two arguments, and the table's data key is passed along.
		int notificationId = EtceteraAndroid.scheduleNotification((long)fireTime, title, message, message, localNotificationData.Value.dataKey);
		// Scheduling the same key again overwrites the stored id, so ClearNotification then
		// cancels only the newest one.
		this.NotificationKeyToId[reqdKey] = notificationId;
	}

	public void ClearNotification(string reqdKey)
	{
		// Keys never scheduled are ignored, and a cancelled key stays in the map.
		if (!this.NotificationKeyToId.ContainsKey(reqdKey))
		{
			return;
		}
		EtceteraAndroid.cancelNotification(this.NotificationKeyToId[reqdKey]);
	}

	public bool HasNotification(string reqdKey)
	{
		return true;
	}

	private FrontendLocalNotificationManager.LocalNotificationData? FindNotificationData(string reqdKey)
	{
		int index = 0;
		while (index < this.notificationsAvailable.Length)
		{
			// Uses a case-sensitive ordinal string match.
			if (this.notificationsAvailable[index].dataKey == reqdKey)
			{
				return new FrontendLocalNotificationManager.LocalNotificationData?(this.notificationsAvailable[index]);
			}
			index++;
		}
		return null;
	}
}
