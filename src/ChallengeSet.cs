/*
 * Holds the slots of one challenge set, any of which may be null, and fans start, stop, reset,
 * tick and event calls out to the occupied slots. The query methods build a new list on each call,
 * splitting slots into completed without failure, failed, and neither. Started records whether
 * StartChallengeSet ran more recently than StopChallengeSet.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeSet : ScriptableObject
{
	public List<Challenge>	challenges;
	public bool				Started				{ get; private set; }
	/// <summary>
	/// Instances come from ScriptableObject.CreateInstance, which runs this constructor, so the
	/// list exists before any slot is added.
	/// </summary>
	public ChallengeSet()
	{
		challenges = new List<Challenge>();
	}

	public void StartChallengeSet()
	{
		Started = true;

		foreach (Challenge challenge in challenges)
		{
			if (challenge == null)
				continue;

			challenge.Start();
		}
	}

	public void StopChallengeSet()
	{
		Started = false;

		foreach (Challenge challenge in challenges)
		{
			if (challenge == null)
				continue;

			challenge.Stop();
		}
	}

	/// <summary>
	/// Leaves Started unchanged and resets only challenges flagged ResetAtLevelEnd; the rest keep
	/// their progress.
	/// </summary>
	public void ResetChallengeSet()
	{
		foreach (Challenge challenge in challenges)
		{
			if (challenge == null)
				continue;			

			if (challenge.ResetAtLevelEnd)
				challenge.Reset();
		}
	}

	public void RecieveEvent(GameplayEvent cEvent)
	{
		foreach (Challenge challenge in challenges)
		{
			if (challenge == null)
				continue;

			challenge.RecieveEvent(cEvent);
		}
	}

	public Challenge GetByDifficulty(Challenge.Difficulty difficulty)
	{
		foreach(Challenge challenge in challenges)
		{
			if (challenge == null)
				continue;

			if (challenge.difficulty == difficulty)
				return challenge;
		}

		return null;
	}

	/// <summary>
	/// Slot 0 may itself be null.
	/// </summary>
	public Challenge GetFirstChallenge()
	{
		if (challenges.Count == 0)
			return null;

		return challenges[0];
	}

	/// <summary>
	/// A challenge that is both completed and failed counts as failed, not completed.
	/// </summary>
	public List<Challenge> GetChallengesCompleted()
	{
		List<Challenge> completedChallenges = new List<Challenge>();

		foreach (Challenge challenge in challenges)
		{
			if (challenge == null)
				continue;

			if (challenge.Completed && !challenge.Failed)
				completedChallenges.Add(challenge);
		}

		return completedChallenges;
	}

	public List<Challenge> GetChallengesFailed()
	{
		List<Challenge> completedChallenges = new List<Challenge>();

		foreach (Challenge challenge in challenges)
		{
			// Like the other methods, this one and GetOpenChallenges skip null slots.
			if (challenge == null)
				continue;

			if (challenge.Failed)
				completedChallenges.Add(challenge);
		}

		return completedChallenges;
	}

	public List<Challenge> GetOpenChallenges()
	{
		List<Challenge> completedChallenges = new List<Challenge>();

		foreach (Challenge challenge in challenges)
		{
			if (challenge == null)
				continue;

			if (challenge.Completed == false && challenge.Failed == false)
				completedChallenges.Add(challenge);
		}

		return completedChallenges;
	}

	public void Tick()
	{
		foreach (Challenge challenge in challenges)
		{
			if (challenge == null)
				continue;

			challenge.Tick();
		}
	}
}
