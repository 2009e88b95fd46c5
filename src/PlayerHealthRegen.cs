/*
 * Restores health over real time while no local player exists and reports when health reaches the
 * share needed to play. Start loads the saved last regen time, credits the health earned since
 * then and subscribes to spawn and destroy events. Each regen stamps the time and saves it to
 * PlayerPrefs, so time while the game is closed counts on the next launch. Spawning pauses
 * regeneration, while destruction restamps the time and resumes it, so time spent in a level earns
 * nothing.
 */
using UnityEngine;
using System;
using System.Globalization;

public class PlayerHealthRegen : SingletonBehaviour<PlayerHealthRegen>
{
	private const string LastRegenTimeKey = "player.health.regen.time.last";

	public float RegenHealthPerSecond = 10;
	public float MinimumHealthRatio = 0.25f;

	private DateTime m_LastRegenTime = DateTime.MinValue;

	private bool isRegenerating = false;

	public bool HasEnoughHealthToPlay()
	{
		return SaveData.PlayerSaveData.CurrentHealth >= SaveData.PlayerSaveData.MaxHealth * MinimumHealthRatio;
	}

	public TimeSpan GetTimeToEnoughHealthToPlay()
	{
		float healthDiff = SaveData.PlayerSaveData.MaxHealth*MinimumHealthRatio - SaveData.PlayerSaveData.CurrentHealth;

		if (healthDiff >= 0)
		{
			// With MaxHealth 100, ratio 0.25 and health 10, this gives (25 - 10) / 10 = 1.5, which
			// is floored to 1 second.
			float timeSeconds = healthDiff / RegenHealthPerSecond;
			int wholeSeconds = Mathf.FloorToInt(timeSeconds);

			return new TimeSpan(0, 0, wholeSeconds);
		}

		return TimeSpan.Zero;
	}

	private void Start()
	{
		LoadLastRegenTime();

		// Regen now, just in case.
		RegenNow();

		// Player is not spawning.
		isRegenerating = true;
		
		PlayerController.AddLocalPlayerListener(OnPlayerSpawned, OnPlayerDestroyed);
	}

	private void Update()
	{
		if (isRegenerating)
		{
			RegenNow();
		}
	}

	private void OnDestroy()
	{
		PlayerController.RemoveLocalPlayerListener(OnPlayerSpawned, OnPlayerDestroyed);
	}

	private void LoadLastRegenTime()
	{
		string lastTimeStr = PlayerPrefs.GetString(LastRegenTimeKey, null);

		if (String.IsNullOrEmpty(lastTimeStr))
		{
			// With nothing saved, the first regen measures elapsed time from DateTime.MinValue.
			m_LastRegenTime = DateTime.MinValue;
		}
		else
		{
			m_LastRegenTime = DateTime.Parse(lastTimeStr, CultureInfo.InvariantCulture);;
		}
	}

	private void SetLastRegenTime()
	{
		// Get time of last regen.
		m_LastRegenTime = DateTime.Now;

		// Save last time of last regen.
		PlayerPrefs.SetString(LastRegenTimeKey, m_LastRegenTime.ToString(CultureInfo.InvariantCulture));
	}

	private TimeSpan GetTimeSinceLastRegen()
	{
		// Get time since last spawn or regen.
		DateTime now = DateTime.Now;
		return now - m_LastRegenTime;
	}

	private void RegenNow()
	{
		// If we're not in a level...
		if (PlayerController.LocalPlayer == null)
		{
			TimeSpan timeSinceLastTime = GetTimeSinceLastRegen();

			// Elapsed time is read before restamping; in the reverse order it would be near zero.
			SetLastRegenTime();

			// Add to health.
			float addHealth = RegenHealthPerSecond * (float)timeSinceLastTime.TotalSeconds;

			SaveData.PlayerSaveData.AddHealth(addHealth);
		}
	}

	private void OnPlayerSpawned(PlayerController pc)
	{
		isRegenerating = false;
	}

	private void OnPlayerDestroyed(PlayerController pc)
	{
		SetLastRegenTime();
		isRegenerating = true;
	}
}
