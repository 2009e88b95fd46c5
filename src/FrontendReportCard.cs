/*
 * A serializable record of one level's result. It holds the level's district, tower and floor, its
 * score, stars and time, the previous bests, and flags for completions, unlocks, time-outs,
 * replays and new records.
 */
using System;


[System.Serializable]
public class FrontendReportCard
{
	// stuff to look after one level report cards
	
	public enum Result
	{
		Success = 0,
		Failure,
	}
	
	/// <summary>
	/// Stays Failure unless something sets it.
	/// </summary>
	public Result result = Result.Failure;
	
	public int district = 1;
	public int tower = 1;
	public int floor = 1;
	public int score = 1151337;
	public int historicBestScore = 0;
	public int starCount = 0;
	public int scoreStarCount = 0;
	public TimeSpan levelTime = new TimeSpan(0,3,14);
	/// <summary>
	/// Defaults to TimeSpan.MinValue rather than zero.
	/// </summary>
	public TimeSpan historicBestLevelTime = TimeSpan.MinValue;
	
	public bool isTowerComplete;
	public bool isDistrictComplete;
	public bool isBossComplete;
	
	public bool isNewTowerUnlocked;
	public bool isNewDistrictUnlocked;
	public int whichDistrictUnlocked = -1;
	public int whichTowerUnlocked = -1;
	
	public bool isOutOfTime;
	public bool isReplayPlay;
	
	public bool isNewFastestTime;
	public bool isNewHighScore;
	public bool isFirstThreeStar;
}
