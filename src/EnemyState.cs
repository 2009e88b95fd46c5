using UnityEngine;

/// <summary>
/// What an enemy does in one state: the attacks it picks from, how it reacts to strikes and answers
/// attacks aimed at it, and how long it waits between attacks.
/// </summary>
public class EnemyState : ScriptableObject
{
	/// <summary>
	/// Declared as UnityEngine.Object because Unity cannot serialize an interface-typed field.
	/// </summary>
	[EditInlineNew(typeof(AttackSelectorInterface))]
	public UnityEngine.Object Attacks;

	[EditInlineNew(typeof(ReactionSelectorInterface))]
	public UnityEngine.Object ReactionSelector;

	/// <summary>
	/// Attacks the enemy may start when the player attacks it; none when empty.
	/// </summary>
	public AIResponseList Responses;

	public float TimeBetweenAttacks = 1.0f;

	public AttackSelectorInterface GetAttacks()
	{
		return Attacks as AttackSelectorInterface;
	}

	public ReactionSelectorInterface GetReactionSelector()
	{
		return ReactionSelector as ReactionSelectorInterface;
	}

	public bool HasAttacks()
	{
		AttackSelectorInterface attacks = GetAttacks();
		return attacks != null && attacks.HasAttacks();
	}
}
