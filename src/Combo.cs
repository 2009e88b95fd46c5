/*
 * Tracks a player's progress through one combo's ordered list of attack inputs. Each attack goes
 * to RecieveEvent, which advances Progress when an impacting attack's tags and the player's facing
 * match the next input, and returns Inactive, Active or Complete. After a punch step, hits
 * matching that same punch keep the combo alive by refreshing timeStarted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


public class Combo
{
	public enum Phase
	{
		Inactive,
		Active,
		Complete
	}


	public Combo(CustomisationMgr.ComboDefinition _definition, List<InputAttack> _inputs)
	{
		Definition = _definition;
		Inputs = _inputs;

		// The follows text holds integers separated by '|', so "3|7" gives Follows = {3, 7}; an
		// empty or non-numeric piece makes int.Parse throw.
		var follows = Definition.follows.Split(new char[] { '|' });

		Follows = new int[follows.Length];

		for(int i = 0; i < follows.Length; i++)
		{
			Follows[i] = int.Parse(follows[i]);
		}

		startedFacing = Facing.Undecided;
	}

	public int[] Follows
	{
		get;
		private set;
	}

	public CustomisationMgr.ComboDefinition Definition
	{
		get;
		private set;
	}

	public List<InputAttack> Inputs
	{
		get;
		private set;
	}

	public int Progress
	{
		get;
		private set;
	}


	public void Start()
	{
		timeStarted = Time.realtimeSinceStartup;
	}

	public void Restart()
	{
		startedFacing = Facing.Undecided;

		Progress = 0;

		timeStarted = Time.realtimeSinceStartup;
	}


	public Phase RecieveEvent(CombatAttack attack, Facing playerFacing)
	{
		if(attack.AnyImpacted == false)
		{
			return Phase.Inactive;
		}

		if(Progress >= Inputs.Count)
		{
			return Phase.Complete;
		}
		
		// When the step just matched was a punch, repeating that punch counts as continuing, but
		// Progress moves only if the next input is also a punch.
		if(WasLastMatchPunch())
		{
			var previousInput = Inputs[Progress - 1];

			if(MatchTag(attack.AttackParameters.TagsNew, previousInput.tag) && 
			   MatchFacing(playerFacing, previousInput.facing) &&
			   attack.AnyImpacted)
			{
				if(IsPunch())
				{
					Progress++;
				}

				timeStarted = Time.realtimeSinceStartup;

				return Progress >= Inputs.Count ? Phase.Complete : Phase.Active;
			}
		}

		var input = Inputs[Progress];

		if(MatchTag(attack.AttackParameters.TagsNew, input.tag) && 
		   MatchFacing(playerFacing, input.facing) &&
		   attack.AnyImpacted)
		{
			Progress++;
			
			timeStarted = Time.realtimeSinceStartup;

			if(Progress >= Inputs.Count)
			{
				return Phase.Complete;
			}

			// Facing is recorded only after the second match, so the first two inputs always pass
			// the facing check.
			if(Progress == 2)
			{
				startedFacing = playerFacing;
			}

			return Phase.Active;
		}
		
		// A miss clears the reference facing but keeps Progress, so the combo can still continue
		// from the same step.
		startedFacing = Facing.Undecided;

		return Phase.Inactive;
	}

	public bool IsInProgress()
	{
		return Progress > 0;
	}


	private bool WasLastMatchPunch()
	{
		if(Progress == 0)
		{
			return false;
		}

		var wasPunch = SingletonBehaviour<InputRecognitionManager>.Instance.inputCategory.IsInputAttackCategory(InputCategory.TagCategory.Punch, Inputs[Progress - 1]);

		return wasPunch;
	}

	private bool IsPunch()
	{
		var isPunch = SingletonBehaviour<InputRecognitionManager>.Instance.inputCategory.IsInputAttackCategory(InputCategory.TagCategory.Punch, Inputs[Progress]);

		return isPunch;
	}

	private bool MatchTag(List<AttackTag> inTags, List<AttackTag> matchTags)
	{
		foreach(var inTag in inTags)
		{
			foreach(var tag in matchTags)
			{
				if(inTag == tag)
				{
					return true;
				}
			}
		}

		return false;
	}

	private bool MatchFacing(Facing currentFacing, Facing facingNeeded)
	{
		// Until a reference facing exists any facing passes; after that Away needs the same
		// facing, Left needs a different one, and any other required value fails.
		if(startedFacing == Facing.Undecided || startedFacing == Facing.Unknown)
		{
			return true;
		}

		if(facingNeeded == Facing.Away)
		{
			return currentFacing == startedFacing;
		}
		else if(facingNeeded == Facing.Left)
		{
			return currentFacing != startedFacing;
		}

		return false;
	}

	private Facing startedFacing;

	public float timeStarted;
}
