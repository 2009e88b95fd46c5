/*
 * End-of-level star panel that exposes read-only results for the UI. Fire stores the report card
 * and takes LevelManager's analytics. Score, time and score-star values come from that card,
 * compared against the floor cutoffs that HUDStarPanel.Init loads. Combo, kill and hit counts come
 * from the analytics. Before Fire runs, these getters return empty or zero defaults.
 */
using UnityEngine;

public class HUDOutroStarPanel : HUDStarPanel
{
	FrontendReportCard eolData;

	LevelAnalytics analytics;
	
	public bool IsActive
	{
		get; private set;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void Fire(FrontendReportCard reportCard)
	{
		eolData = reportCard;
		
		// Captured once at Fire, so the counts below read the analytics object current at that
		// moment.
		analytics = SingletonBehaviour<LevelManager>.Instance.Analytics;
		
		IsActive = true;
	}

	public override void Finish()
	{
		base.Finish ();
		IsActive = false;
	}

	public bool GotScoreStar
	{
		get {
			if(eolData == null)
			{
				return false;
			}

			// The star is earned when the score meets or beats the cutoff. For example, 5000
			// against a 5000 cutoff earns it.
			return eolData.score >= floorData.greatScoreCutoff;
		} 
	}
	
	public string FinalScore
	{
		get
		{
			if(eolData == null)
			{
				return string.Empty;
			}

			// Formats with group separators from the current culture. For example, 1234567 becomes
			// "1,234,567" under English formatting.
			return string.Format("{0:n0}", eolData.score);
		}
	}
	
	public int NumScoreStars
	{
		get
		{
			if(eolData == null)
			{
				return 0;
			}

			return eolData.scoreStarCount;
		}
	}

	public bool GotTimeStar
	{
		get
		{
			if(eolData == null)
			{
				return false;
			}

			// A time at or under the cutoff in seconds earns the star. For example, 118 against
			// 120 earns it.
			return eolData.levelTime.TotalSeconds <= floorData.greatTimeCutoff;
		}
	}
	
	public int TimeLeftSeconds
	{
		get {
			// Read live from LevelManager, not from the report card, so there is no null guard
			// here.
			return SingletonBehaviour<LevelManager>.Instance.LevelTime.TimeRemaining;
		}
	}
	
	public string TimeElapsed
	{
		get {
			if(eolData == null)
			{
				return string.Empty;
			}

			// For example, a level time of 125 seconds shows "02:05".
			return string.Format("{0:00}:{1:00}",  eolData.levelTime.Minutes, eolData.levelTime.Seconds);
		}
	}
	
	public bool GotHitsStar
	{
		get {
			// Not based on the report card; it reads LevelManager's flag each time.
			return !SingletonBehaviour<LevelManager>.Instance.WasPlayerHitThisLevel;
		}
	}
	
	public int NumCombos
	{
		get {
			if(analytics == null)
			{
				return 0;
			}

			return analytics.PlayerCombosComplete;
		}
	}
	
	public int HighestHitCount
	{
		get {
			if(analytics == null)
			{
				return 0;
			}
			
			return analytics.HighestCombo;
		}
	}

	public int NumGunKills
	{
		get {
			if(analytics == null)
			{
				return 0;
			}

			return analytics.EnemiesKilledByGun;
		}
	}
	
	public int NumPunches
	{
		get {
			if(analytics == null)
			{
				return 0;
			}

			return analytics.PlayerPunchesHit;
		}
	}
	
	public int NumKicks
	{
		get {
			if(analytics == null)
			{
				return 0;
			}

			return analytics.PlayerKicksHitTotal;
		}
	}
	
	public int NumEvades
	{
		get {
			if(analytics == null)
			{
				return 0;
			}

			return analytics.PlayerEvades;
		}
	}
}
