/*
 * Tracks achievement challenges built from the customisation data, forwards gameplay events to the
 * ones still active, and posts progress percentages through GameCenterFightback. Each challenge's
 * remaining successes are stored in PlayerPrefs. Setup is lazy: Update retries initialisation
 * while no challenges exist, and initialisation ends by loading saved progress. Events arrive
 * through the EventDistributor delegate registered in Start. State is written on pause, on quit
 * and after Clear.
 */
using System;
using System.Collections.Generic;
using HELPERS;
using UnityEngine;

public class AchievementManager : SingletonBehaviour<AchievementManager>
{
	public ChallengeFactory factory;

	/// <summary>
	/// Every challenge built during initialisation. An empty list is what makes Update retry setup,
	/// and Save and FindChallengeByRef walk this list.
	/// </summary>
	private List<Challenge> allAchievements = new List<Challenge>();
	/// <summary>
	/// Subset of allAchievements that still receives events. Entries leave on completion and return
	/// through Clear.
	/// </summary>
	private List<Challenge> activeAchievements = new List<Challenge>();

	/// <summary>
	/// PlayerPrefs key holding the single pipe-delimited string that Save writes and Load parses.
	/// </summary>
	private string AchievementSaveDataKey = "AchievementState";
	/// <summary>
	/// Written into each save. Load only uses stored SuccessesLeft values from saves of version 3
	/// or later.
	/// </summary>
	private const int CURRENT_SAVE_VERSION = 3;

	private void Start ()
	{
		EventDistributor.Instance.RegisterDelegate(RecieveEvent);
	}
	
	private void InitAchievementManager ()
	{
		GameObject customisationCentralObject = GameObject.Find("CustomisationCentralStandalone");
		// Returns without building anything when the standalone customisation object is absent.
		// The list stays empty, so the next Update tries again.
		if (customisationCentralObject == null)
		{
			return;
		}

		CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral();
		if (customisationCentral == null)
		{
			return;
		}

		foreach (CustomisationMgr.ChallengeItem challengeItem in customisationCentral.allAchievementItems)
		{
			Challenge challenge = factory.CreateChallenge(challengeItem);
			// Both partial and full completion go to ProgressAchievement, so the posted percentage
			// updates at each step.
			challenge.OnPartialComplete += ProgressAchievement;
			challenge.OnComplete += ProgressAchievement;
			allAchievements.Add(challenge);
			// Only challenges not completed at creation receive events. This check runs before
			// Load applies saved progress.
			if (!challenge.Completed)
			{
				activeAchievements.Add(challenge);
			}
		}

		// Saved progress is applied after every challenge exists, because Load finds challenges by
		// reference.
		Load();
	}

	public void InitGameCenter ()
	{
	}

	private void Update ()
	{
		// Runs initialisation every frame until at least one challenge has been built.
		if (allAchievements != null && allAchievements.Count == 0)
		{
			InitAchievementManager();
		}
	}

	private void RecieveEvent (GameplayEvent cEvent)
	{	
		for (int i = 0; i < activeAchievements.Count; i ++)
		{
			// A challenge only sees events whose type is in its accepted types.
			if (activeAchievements[i].AcceptTypes.FindIndex(x => (x == cEvent.type)) >= 0)
			{
				Challenge.CompleteStatus status = activeAchievements[i].RecieveEvent(cEvent);
				if (status == Challenge.CompleteStatus.Complete)
				{
					activeAchievements.RemoveAt(i);
					// Stepping back keeps the element that shifted into slot i from being skipped.
					i--;
				}
			}
		}
	}

	private void ProgressAchievement (Challenge challenge)
	{
		// The float cast avoids integer division. With 4 required and 1 left, (4 - 1) / 4f * 100
		// gives 75.
		float successProgress = (challenge.SuccessesRequired - challenge.SuccessesLeft) / (float) challenge.SuccessesRequired * 100;
		
		// Make sure success doesn't exceed 100
		if (successProgress > 100) { successProgress = 100; }

		// The percentage is truncated toward zero, so 66.7 is posted as 66.
		GameCenterFightback.PostAchievementWithCompletion (BuildPublisherSettings.GetIdentifierName(), challenge.Reference, (int)successProgress);
	}
	

	/// <summary>
	/// Unsubscribes from the distributor and from every challenge so no callbacks reach this
	/// destroyed component.
	/// </summary>
	private void OnDestroy ()
	{
		if (EventDistributor.Instance != null)
		{
			EventDistributor.Instance.UnregisterDelegate(RecieveEvent);
		}

		if (allAchievements != null)
		{
			foreach (Challenge challenge in allAchievements)
			{
				challenge.OnPartialComplete -= ProgressAchievement;
				challenge.OnComplete -= ProgressAchievement;
			}
		}
	}
	

	void OnApplicationPause (bool didPause)
	{
		// Saves only when pausing, not when resuming.
		if (didPause)
		{
			Save();
		}
	}

	void OnApplicationQuit ()
	{
		Save();
	}

	private void Save ()
	{
		if (allAchievements == null) { return; }
		
		// Produces Version|3|Timestamp|time followed by Achievement|ref|SuccessesLeft|n, one
		// four-token group per challenge. The invariant culture keeps the timestamp readable by
		// Load's matching parse.
		string dataString = "Version|" + CURRENT_SAVE_VERSION + "|Timestamp|" + DateTime.UtcNow.ToString(System.Globalization.CultureInfo.InvariantCulture);
		foreach (Challenge challenge in allAchievements)
		{
			dataString += "|Achievement|" + challenge.Reference
				+ "|SuccessesLeft|" + challenge.SuccessesLeft;
			
		}

		PlayerPrefs.SetString(AchievementSaveDataKey, dataString);
		PlayerPrefs.Save();
	}

	private void Load()
	{
		// GetString returns an empty string for a missing key, so on a first run the fresh state
		// is written straight away.
		string savedAchievements = PlayerPrefs.GetString(AchievementSaveDataKey);
		if (savedAchievements == string.Empty)
		{
			Save();
			return;
		}

		int saveVersion = -1;
		DateTime timestamp = System.DateTime.MinValue;
		
		string[] dataStrings = savedAchievements.Split('|');
		int dataLength = dataStrings.Length;

		// Tokens are read as labels. Each known label consumes its value tokens by advancing i,
		// and any other token is skipped one at a time.
		for (int i = 0; i < dataLength; i ++)
		{
			string dataType = dataStrings[i];
			switch (dataType)
			{
				case "Version":
				{
					saveVersion = int.Parse(dataStrings[i + 1]);
					i += 1;
					break;
				}
				case "Timestamp":
				{
					timestamp = DateTime.Parse(dataStrings[i + 1], System.Globalization.CultureInfo.InvariantCulture);
					i += 1;
					break;
				}
				case "Achievement":
				{
					string reference = dataStrings[i + 1];
					int successesLeft = 0;
					Challenge newChallenge = FindChallengeByRef(reference);
					if (newChallenge != null)
					{
						// Version is written first, so it is known here. Older or unversioned
						// saves reset the challenge to its full requirement.
						if (saveVersion >= 3)
						{
							// i + 2 holds the SuccessesLeft label, so the count is at i + 3.
							successesLeft = int.Parse(dataStrings[i + 3]);
						}
						else
						{
							successesLeft = newChallenge.SuccessesRequired;
						}
						newChallenge.SetSuccessesLeft(successesLeft);
					}
					// Advances past the reference, label and value whether or not a challenge
					// matched, keeping later groups aligned.
					i += 3;
					break;
				}
			}
		}
	}
	

	/// <summary>
	/// Applies saved successes and time to the challenge with this reference and marks it loaded.
	/// Returns null and changes nothing if no challenge matches.
	/// </summary>
	private Challenge LoadChallenge (string reference, int successesLeft = 0, float timeTaken = 0)
	{
		Challenge challenge = FindChallengeByRef(reference);
		if (challenge != null)
		{
			challenge.SetSuccessesLeft(successesLeft);
			challenge.SetTimeTaken(timeTaken);
			challenge.Loaded = true;
		}
		
		return challenge;
	}

	/// <summary>
	/// Linear search that returns the first challenge with an equal reference, or null.
	/// </summary>
	private Challenge FindChallengeByRef (string reference)
	{
		foreach (Challenge challenge in allAchievements)
		{
			if (challenge.Reference == reference)
			{
				return challenge;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Hard-resets every challenge, puts each back into the active list without adding duplicates,
	/// then saves the reset state.
	/// </summary>
	public void Clear ()
	{        
		if (allAchievements == null){ return;}

		foreach (Challenge challenge in allAchievements)
		{
			challenge.HardReset();
			if (!activeAchievements.Contains(challenge))
			{
				activeAchievements.Add(challenge);
			}
		}

		Save();
	}
}
