/*
 * Exposes end-of-level statistics as read-only properties for HUD display, mostly from the
 * LevelManager analytics object cached in Awake. Analytics-based values return 0 or an empty
 * string when that object is null, while score, time and hit status read the managers directly on
 * each access.
 */
using System;
using UnityEngine;

public class HUDStatTracker : MonoBehaviour
{
	private LevelAnalytics analytics;
	
	// Use this for initialization
	void Awake ()
	{
		analytics = SingletonBehaviour<LevelManager>.Instance.Analytics;
	}
	
	public int NumCombos
	{
		get
		{
			if (analytics == null) return 0;
			return analytics.PlayerCombosComplete;
		}
	}
	
	public int HighestHitCount
	{
		get
		{
			if (analytics == null) return 0;
			return analytics.HighestCombo;
		}		
	}
	
	public int NumGunKills
	{
		get
		{	
			if (analytics == null) return 0;
			return analytics.EnemiesKilledByGun;
		}		
	}
	
	public int NumPunches
	{
		get
		{	
			if (analytics == null) return 0;
			return analytics.PlayerPunchesHit;
		}		
	}
	
	public int NumKicks
	{
		get
		{	
			if (analytics == null) return 0;
			return analytics.PlayerKicksHitTotal;
		}		
	}
	
	public int NumEvades
	{
		get
		{	
			if (analytics == null) return 0;
			return analytics.PlayerEvades;
		}		
	}
	
	public string EnemiesKilledString
	{
		get
		{
			if (analytics == null) return string.Empty;
			// Formatted as kills over total, for example 7/20.
			return analytics.EnemiesKilled + "/" + SingletonBehaviour<LevelManager>.Instance.CalculateTotalEnemiesInLevel();
		}
	}
	
	public string EnemiesKilledStringNoTotal
	{
		get
		{
			if (analytics == null) return string.Empty;
			return analytics.EnemiesKilled + string.Empty;
		}
	}
	
	public string CurrentScore
	{
		get
		{
			// The score is truncated to an int and then digit-grouped, so 12345.7 shows as 12,345
			// in a culture that groups with commas.
			return string.Format("{0:n0}", (int)SingletonBehaviour<ScoreManager>.Instance.CurrentScore );
		}
	}
	
	public string TimeElapsedString
	{
		get
		{
			TimeSpan timeElapsed = TimeSpan.FromSeconds(SingletonBehaviour<LevelManager>.Instance.LevelTime.ElapsedTime);
			// Only minutes and seconds are shown, so hours drop out: 3725 seconds reads as 02:05.
			return string.Format("{0:00}:{1:00}", timeElapsed.Minutes, timeElapsed.Seconds);
		}
	}
	
	public bool HasBeenHit
	{
		get
		{ 
			return SingletonBehaviour<LevelManager>.Instance.WasPlayerHitThisLevel;
		}
	}
}
