using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A set of attacks to choose from: it yields the attacks whose Height and Direction match the
/// context. Unknown on either side matches anything, so taps (height Unknown) choose by direction
/// only.
/// </summary>
public class AttackList : ScriptableObject, AttackSelectorInterface
{
	public List<AttackParameters> Attacks = new List<AttackParameters>();

	public IEnumerable<AttackParameters> SelectAttack(AttackSelectionContext context)
	{
		foreach (AttackParameters attack in Attacks)
		{
			if (attack == null)
			{
				continue;
			}
			if (Matches(attack.Height, context.Height, AttackHeight.Unknown) &&
				Matches(attack.Direction, context.Direction, AttackDirection.Unknown))
			{
				yield return attack;
			}
		}
	}

	public bool HasAttacks()
	{
		return Attacks.Count > 0;
	}

	private static bool Matches<T>(T attackValue, T wantedValue, T unknown)
	{
		return attackValue.Equals(unknown) || wantedValue.Equals(unknown) || attackValue.Equals(wantedValue);
	}
}
