using UnityEngine;

/// <summary>
/// What combat actions and conditions run against: an attack and the victim it concerns. A whole
/// attack, one of its contacts or a reaction to a contact can serve.
/// </summary>
public interface CombatContextInterface
{
	CombatAttack Attack { get; }
	GameObject Victim { get; }
}
