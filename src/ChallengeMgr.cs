/*
 * Keeps a master list of challenges built from customisation data and hands them out three at a
 * time through CurrentChallenge, whose slots are refilled from the static NextChallenge index.
 * Gameplay events from EventDistributor reach either every challenge or only the current slots.
 * Each challenge's completion, partial completion and misses are relayed through the manager's
 * delegates, and slot changes are reported by OnChallengeSwap. State is saved to PlayerPrefs as
 * one pipe-separated string and read back during initialisation, before challenge mode is started.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMgr : SingletonBehaviour<ChallengeMgr>
{
	public ChallengeSet		CurrentChallenge				{ get; private set; }

	private const int ChallengesPerSet = 3;

	private List<Challenge> challengeList;

	public delegate void OnCompleteDel(Challenge challenge);
	public delegate void OnPartialCompleteDel(Challenge challenge);
	public delegate void OnFailDel(Challenge challenge);
	public delegate void OnMissDel(Challenge challenge);
	public delegate void OnChallengeSwapDel(Challenge challenge, string oldChallengeRef);

	private string ChallengeSaveDataKey = "ChallengeState";

	public OnCompleteDel OnComplete;
	public OnPartialCompleteDel OnPartialComplete;
	public OnFailDel OnFail;
	public OnMissDel OnMiss;
	public OnChallengeSwapDel OnChallengeSwap;


	/// <summary>
	/// Index into challengeList of the next challenge to hand out. It is static, so every instance
	/// shares it, and it is saved with the rest of the state.
	/// </summary>
	private static int NextChallenge = 0;

	public ChallengeFactory factory;

	public bool IsChallengeMode		{  get; private set; }

	public bool ChallengeModeRequested	{ get; private set; }

	/// <summary>
	/// The event registration and the empty list are set up even when initialisation has to wait,
	/// so Update can retry it later.
	/// </summary>
	private void Awake()
	{
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(RecieveEvent);
		CurrentChallenge = (ChallengeSet)ScriptableObject.CreateInstance(typeof(ChallengeSet));

		challengeList = new List<Challenge>();

		InitChallengeMgr();
	}

	/// <summary>
	/// Returns early until the customisation object exists in the scene. After that the order
	/// matters: the list must be populated before Load resolves saved references, and Load, when
	/// saved data exists, replaces the default set and NextChallenge that GenerateChallengeSet
	/// produced.
	/// </summary>
	private void InitChallengeMgr()
	{
		GameObject cccGO = GameObject.Find("CustomisationCentralStandalone");

		if (cccGO == null)		
			return;

		if (CustomisationMgr.GetFromCustomisationCentral() == null)
			return;
		
		PopulateChallengeLists();											// Create a full list of all available challenges, sorted by difficulty

		OnComplete += RegisterCompletedChallenge;							// Listen to some events
		OnPartialComplete += RegisterPartialCompletedChallenge;

		SingletonBehaviour<LevelManager>.Instance.LevelCleared += ResetChallengeSet;

		GenerateChallengeSet(false);										// Init challenge set

		Load();																// Load state data that would overwrite this initial challenge set

		StartChallengeMode(true);

	}

	/// <summary>
	/// Difficulty is the item's position in allChallengeItems, counting unused items and ones the
	/// factory rejects, so items [used, unused, used] get difficulties 0 and 2.
	/// </summary>
	private void PopulateChallengeLists()
	{
		// Create a master list of all available challenges, and then sort by difficulty.
		int difficulty = 0;
		CustomisationMgr cm = CustomisationMgr.GetFromCustomisationCentral();

		foreach (CustomisationMgr.ChallengeItem challengeItem in cm.allChallengeItems)
		{
			if (challengeItem.Used == false)
				continue;

			Challenge challenge = factory.CreateChallenge(challengeItem);

			if (challenge != null)
			{
				challenge.SetForcesLevelEnd(false);
				challenge.difficulty = (Challenge.Difficulty)difficulty;
				challenge.OnComplete += Complete;
				challenge.OnPartialComplete += PartialComplete;
				challenge.OnMiss += Miss;

				challengeList.Add(challenge);
			}

			difficulty++;
		}

		challengeList.Sort();						// Sort based on each challenges CompareTo implementation.
	}

	/// <summary>
	/// A null slot counts toward the slot total but never as completed, so a set with an empty slot
	/// does not end challenge mode here.
	/// </summary>
	private void Update()
	{
		if (challengeList != null && challengeList.Count == 0)
		{
			InitChallengeMgr();
		}

		if (IsChallengeMode == false)
			return;

		if (CurrentChallenge != null)
			CurrentChallenge.Tick();

		if (CurrentChallenge.GetChallengesCompleted().Count == CurrentChallenge.challenges.Count)
		{
			StopChallengeMode();
		}

	}

	/// <summary>
	/// A set without exactly three slots first has challengeList's first three entries appended,
	/// which needs three challenges to exist. Each slot that is null or claimed, or every slot when
	/// replaceAll is set, then takes the next challenge from NextChallenge on, skipping ones
	/// completed but unclaimed, and becomes null past the end. Example: five challenges, slots
	/// [A,B,C] with B claimed, NextChallenge 3, and entry 3 completed but unclaimed; slot 1 gets
	/// entry 4 and NextChallenge ends at 5.
	/// </summary>
	private void GenerateChallengeSet(bool replaceAll = false)
	{
		// Generate next challenge set based on what has completed and what is left in challence list

		// First set contains 3 of the easiest challenges
		if (CurrentChallenge.challenges.Count != ChallengesPerSet)
		{
			CurrentChallenge.challenges.Add(challengeList[0]);
			CurrentChallenge.challenges.Add(challengeList[1]);
			CurrentChallenge.challenges.Add(challengeList[2]);
			NextChallenge = ChallengesPerSet;
		}

		for (int i = 0; i < CurrentChallenge.challenges.Count; i++)
		{
			if (CurrentChallenge.challenges[i] == null || CurrentChallenge.challenges[i].Claimed || replaceAll)
			{
				Challenge old = CurrentChallenge.challenges[i];

				// Only a full replacement wipes the outgoing challenge's progress; a claimed one
				// is swapped out without a reset.
				if (replaceAll && old != null)
				{
					CurrentChallenge.challenges[i].HardReset();
				}


				if (NextChallenge >= challengeList.Count)
				{
					CurrentChallenge.challenges[i] = null;
				}
				else
				{
					while (challengeList[NextChallenge].Completed && !challengeList[NextChallenge].Claimed)
					{
						// this challenge has already been completed but not claimed (saved game loading)
						NextChallenge++;
						
						if (NextChallenge >= challengeList.Count)
						{
							CurrentChallenge.challenges[i] = null;
							break;
						}
					}

					if (NextChallenge < challengeList.Count)
					{
						CurrentChallenge.challenges[i] = challengeList[NextChallenge];
					}

					if (CurrentChallenge.challenges[i] != null)
					{
						CurrentChallenge.challenges[i].Start();
					}

					NextChallenge++;
				}

				// The old reference is an empty string when the slot was empty, and the new
				// occupant may be null.
				if (OnChallengeSwap != null)
				{
					OnChallengeSwap.Invoke(CurrentChallenge.challenges[i], old != null ? old.Reference : string.Empty);
				}
			}
		}
	}

	public void ReplaceChallengeSet()
	{
		GenerateChallengeSet(true);
	}

	public bool IsActiveChallenge(Challenge checkChallenge)
	{
		if (CurrentChallenge == null)
		{
			return false;
		}

		foreach(Challenge challenge in CurrentChallenge.challenges)
		{
			if (challenge != null && challenge.Reference == checkChallenge.Reference)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Events whose DistributeToAll is true, such as purchases, reach every challenge in the master
	/// list, slotted or not; all other events reach only the current slots.
	/// </summary>
	public void RecieveEvent(GameplayEvent cEvent)
	{
		if (cEvent.DistributeToAll())
		{
			// Send events that are not level specific (badass record etc)
			foreach(Challenge challenge in challengeList)
			{
				challenge.RecieveEvent(cEvent);
			}
		}
		else
		{
			CurrentChallenge.RecieveEvent(cEvent);
		}
	}

	public void RequestChallengeMode()
	{
		if (CurrentChallenge != null)
			ChallengeModeRequested = true;
	}

	/// <summary>
	/// A set already started only resets challenges marked ResetAtLevelEnd; otherwise every slot is
	/// started.
	/// </summary>
	public void StartChallengeMode(bool startPaused = false)
	{
		IsChallengeMode = true;

		if (CurrentChallenge.Started)
		{
			CurrentChallenge.ResetChallengeSet();
		}
		else
		{
			CurrentChallenge.StartChallengeSet();
		}

		ChallengeModeRequested = false;
	}

	/// <summary>
	/// The set itself is stopped only once every slot is completed.
	/// </summary>
	public void StopChallengeMode()
	{
		IsChallengeMode = false;
			
		if (CurrentChallenge.GetChallengesCompleted().Count == CurrentChallenge.challenges.Count)
		{
			CurrentChallenge.StopChallengeSet();
		}
	}

	private void ResetChallengeSet()
	{
		if (CurrentChallenge == null)
			return;

		CurrentChallenge.ResetChallengeSet();
	}

	private void Complete(Challenge challenge)
	{
		if (OnComplete != null)
			OnComplete(challenge);
	}

	private void PartialComplete(Challenge challenge)
	{
		if (OnPartialComplete != null)
			OnPartialComplete(challenge);
	}

	private void Miss(Challenge challenge)
	{
		if (OnMiss != null)
			OnMiss(challenge);
	}

	/// <summary>
	/// Replaces, rather than adds to, the setup delegate of each challenge whose additionalRules
	/// matches; before the list exists this does nothing.
	/// </summary>
	public void RegisterChallengeSetupDel(Challenge.SpecialRulesType ruleToMatch, Challenge.OnChallengeModeSetupDel del)
	{
		if (challengeList == null)
			return;

		foreach(Challenge challenge in challengeList)
		{
			if (challenge.additionalRules == ruleToMatch)
				challenge.OnChallengeModeSetup = del;
		}
	}

	public void RegisterChallengeExitDel(Challenge.SpecialRulesType ruleToMatch, Challenge.OnChallengeModeExitDel del)
	{
		if (challengeList == null)
			return;

		foreach(Challenge challenge in challengeList)
		{
			if (challenge.additionalRules == ruleToMatch)
				challenge.OnChallengeModeExit = del;
		}
	}

	public void RegisterCompletedChallenge(Challenge challenge)
	{
	}

	public void RegisterPartialCompletedChallenge(Challenge challenge)
	{
	}

	public int GetTotalRewardEarned(CustomisationMgr.ChallengeReward.RewardType type)
	{
		int total = 0;

		return total;
	}

	/// <summary>
	/// Only a completed, unclaimed challenge can be claimed. The claim is saved at once, and the
	/// next GenerateChallengeSet, as in RefreshChallengeSet, refills its slot.
	/// </summary>
	public bool ClaimChallenge(Challenge challenge)
	{
		if (challenge.Completed == false)
			return false;

		if (challenge.Claimed)
			return false;

		challenge.Claimed = true;

		Save();

		return true;
	}

	public void RefreshChallengeSet()
	{
		GenerateChallengeSet(false);
		Save();
	}

	public Challenge GetChallengeByIndex(int index)
	{
		if (CurrentChallenge != null && index < CurrentChallenge.challenges.Count)
		{
			return CurrentChallenge.challenges[index];
		}


		return null;
	}

	/// <summary>
	/// Counts completed challenges still waiting to be claimed; claimed and empty slots are left
	/// out.
	/// </summary>
	public int GetCompletedChallenges()
	{
		int total = 0;

		foreach(Challenge challenge in CurrentChallenge.challenges)
		{
			if (challenge == null || challenge.Claimed)
				continue;

			if (challenge.Completed)
				total++;
		}

		return total;
	}

	public void Clear()
	{
		if (CurrentChallenge == null)
			return;

		NextChallenge = 0;

		foreach(Challenge challenge in challengeList)
		{
			challenge.HardReset();
			challenge.Claimed = false;
		}

		CurrentChallenge = (ChallengeSet)ScriptableObject.CreateInstance(typeof(ChallengeSet));
		GenerateChallengeSet(false);

		// GenerateChallengeSet reports no swap for a fresh set's unclaimed challenges, so the
		// three are announced here with no old reference.
		if (OnChallengeSwap != null)
		{
			OnChallengeSwap(CurrentChallenge.challenges[0], string.Empty);
			OnChallengeSwap(CurrentChallenge.challenges[1], string.Empty);
			OnChallengeSwap(CurrentChallenge.challenges[2], string.Empty);
		}

		Save();
	}

	/// <summary>
	/// Returns before the list is populated, so an uninitialised manager does not overwrite saved
	/// data. After the header come CurrentChallenge|ref|SuccessesLeft|n|TimeTaken|t for each filled
	/// slot, then Challenge|ref|Completed|True|Claimed|False|SuccessesLeft|n for each challenge,
	/// then NextChallenge|k, at the offsets Load reads.
	/// </summary>
	private void Save()
	{
		if (CurrentChallenge == null || challengeList.Count == 0)
			return;
		// Serialise
		// Save to disc

		int version = 3;
		string saveData = "Version|" + version + "|Timestamp|" + System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);

		foreach (Challenge challenge in CurrentChallenge.challenges)
		{
			if (challenge == null)
				continue;

			saveData += "|CurrentChallenge|" + challenge.Reference + "|SuccessesLeft|" + challenge.SuccessesLeft + "|TimeTaken|" + challenge.TimeTaken.ToString(CultureInfo.InvariantCulture);
		}

		foreach(Challenge challenge in challengeList)
		{
			if (challenge == null)
				continue;

			saveData += "|Challenge|" + challenge.Reference + "|Completed|" + challenge.Completed + "|Claimed|" + challenge.Claimed + "|SuccessesLeft|" + challenge.SuccessesLeft;
		}

		saveData += "|NextChallenge|" + NextChallenge;
		
		PlayerPrefs.SetString(ChallengeSaveDataKey, saveData);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// An empty string, which PlayerPrefs returns for a missing key, means nothing is saved yet, so
	/// the default set is saved and kept. Otherwise the set is rebuilt from the tokens. Each known
	/// label reads fields at fixed offsets and skips its record, other tokens advance by one, and a
	/// field that fails to parse throws out of Load.
	/// </summary>
	private void Load()
	{												 
		// Read from disc
		string[] readData = null;
		string loadedString = PlayerPrefs.GetString(ChallengeSaveDataKey);

		if (loadedString == string.Empty)
		{	
			Save();
			return;
		}

		CurrentChallenge = (ChallengeSet)ScriptableObject.CreateInstance(typeof(ChallengeSet));

		readData = loadedString.Split( new[] { '|' } );
		
		// Use data to initialise state
		int version = -1;
		System.DateTime timestamp = System.DateTime.MinValue;

		int count = readData.Length;
		int i = 0;
		int challengesNotFound = 0;

		while (i < count)
		{
			string section = readData[i];

			switch (section)
			{
			// Version comes first in saved data, so it is known before the records whose width
			// depends on it.
			case "Version":
				version = int.Parse(readData[i + 1]);			// int
				i+= 2;
				break;
			case "Timestamp":
				timestamp = System.DateTime.Parse(readData[i + 1], CultureInfo.InvariantCulture);	// DateTime
				i+= 2;
				break;
			// Version 2 and later add TimeTaken, making six tokens instead of four. An unknown
			// reference still adds a null slot, so slot positions are kept.
			case "CurrentChallenge":
				string challengeRef = readData[i+1];
				int successesLeft = int.Parse(readData[i+3]);
				
				float timeTaken = 0.0f;

				if (version >= 2)
				{
					timeTaken = float.Parse(readData[i+5], CultureInfo.InvariantCulture);
				}

				Challenge loaded = LoadChallenge(challengeRef, successesLeft, timeTaken);

				// Each such slot lowers NextChallenge by one after the walk: a saved NextChallenge
				// of 5 with one missing reference becomes 4.
				if (loaded == null)
					challengesNotFound--;

				CurrentChallenge.challenges.Add(loaded);

				i+= version >= 2 ? 6 : 4;
				break;
			// Version 3 adds SuccessesLeft, making eight tokens instead of six, and older saves
			// restart from SuccessesRequired. Unknown references are skipped by the same width.
			case "Challenge":
				string reference = readData[i+1];
				bool completed = bool.Parse(readData[i+3]);
				bool claimed = bool.Parse(readData[i+5]);

				int stillToGo = 0;

				Challenge challenge = FindChallengeByRef(reference);

				if (challenge != null)
				{
					challenge.SetCompleted(completed);
					challenge.SetClaimed(claimed);

					if (version >= 3)
					{
						stillToGo = int.Parse(readData[i+7]);
					}
					else
					{
						stillToGo = challenge.SuccessesRequired;
					}

					challenge.SetSuccessesLeft(stillToGo);
				}

				int increment = 8;

				if (version < 3)
				{
					increment = 6;
				}

				i+= increment;

				break;
			case "NextChallenge":
				int nextChallengeIndex = int.Parse(readData[i+1]);
				NextChallenge = nextChallengeIndex;
				i+= 2;
				break;
			default:
				i++;
				break;

			}
		}

		NextChallenge = NextChallenge + challengesNotFound;

		// Slots that were empty when saved are not written out, so they are restored as null.
		while (CurrentChallenge.challenges.Count < ChallengesPerSet)
			CurrentChallenge.challenges.Add(null);

		// Fills the null slots left by missing or empty challenges, and any claimed slots, from the
		// restored NextChallenge.
		GenerateChallengeSet();
	}

	/// <summary>
	/// Returns null when the reference is not in the master list; otherwise applies the saved
	/// progress to that instance and marks it Loaded.
	/// </summary>
	private Challenge LoadChallenge(string reference, int successesLeft = 0, float timeTaken = 0)
	{
		Challenge loaded = FindChallengeByRef(reference);

		if (loaded != null)
		{
			loaded.SetSuccessesLeft(successesLeft);
			loaded.SetTimeTaken(timeTaken);
			loaded.Loaded = true;
		}

		return loaded;
	}	

	private Challenge FindChallengeByRef(string reference)
	{
		foreach(Challenge challenge in challengeList)
		{
			if (challenge.Reference == reference)
			{
				return challenge;
			}
		}

		return null;
	}

	private void OnApplicationQuit()
	{
		Save();
	}	

	/// <summary>
	/// Saves only on going into the background, not on resuming.
	/// </summary>
	private void OnApplicationPause(bool didPause)
	{
		if (didPause)
		{
			// Going into background
			Save();
		}
	}

	private void OnDestroy()
	{
		if (SingletonBehaviour<LevelManager>.Instance != null)
			SingletonBehaviour<LevelManager>.Instance.LevelCleared -= ResetChallengeSet;
		
		if (SingletonBehaviour<EventDistributor>.Instance != null)
		{
			SingletonBehaviour<EventDistributor>.Instance.UnregisterDelegate(RecieveEvent);
		}
	}
}
