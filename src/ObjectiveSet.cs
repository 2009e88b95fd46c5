/*
 * Holds the objectives for one district, tower and floor and relays their progress to
 * ObjectiveManager.OnObjectiveProgress. GetSubObjectives returns the live list, so callers see and
 * can change the set's own contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveSet 
{
	public int District { get; set; }
	public int Tower { get; set; }
	public int Floor { get; set; }

	private List<Challenge> objectives = new List<Challenge>();

	public ObjectiveSet ()
	{
	}

	public void RecieveEvent(GameplayEvent cEvent)
	{
		foreach (Challenge challenge in objectives)
		{
			challenge.RecieveEvent(cEvent);
		}
	}

	/// <summary>
	/// Duplicates are ignored. A new objective's OnComplete and OnPartialComplete are overwritten,
	/// not added to, so any earlier handlers are dropped.
	/// </summary>
	public void AddObjective(Challenge challenge)
	{
		if (objectives.Contains(challenge) == false)
		{
			objectives.Add(challenge);
			challenge.OnComplete = ProgressObjective;
			challenge.OnPartialComplete = ProgressObjective;
		}
	}

	private void ProgressObjective(Challenge challenge)
	{
		if (SingletonBehaviour<ObjectiveManager>.Instance.OnObjectiveProgress != null)
		{
			SingletonBehaviour<ObjectiveManager>.Instance.OnObjectiveProgress(challenge);
		}
	}

	public Challenge GetObjective(int index)
	{
		if (index >= objectives.Count)
			return null;

		return objectives[index];
	}

	public void ResetAllObjectives()
	{
		foreach(Challenge challenge in objectives)
		{
			challenge.HardReset();
		}
	}

	public List<Challenge> GetSubObjectives()
	{
		return objectives;
	}

	/// <summary>
	/// Sums rewardValue over completed objectives only.
	/// </summary>
	public int GetReward()
	{
		int reward = 0;

		foreach(Challenge objective in GetSubObjectives())
		{
			if (objective.Completed)
			{
				reward += objective.reward.rewardValue;
			}
		}

		return reward;
	}

}
