using UnityEngine;

/// <summary>
/// The player's attacks for each kind of input, and how the player reacts to strikes, in one
/// state. The fields are Objects because Unity cannot serialize interface-typed fields.
/// </summary>
public class PlayerState : ScriptableObject
{
	[EditInlineNew(typeof(AttackSelectorInterface))]
	public Object SwipeAttacks;

	[EditInlineNew(typeof(AttackSelectorInterface))]
	public Object TapAttacks;

	[EditInlineNew(typeof(AttackSelectorInterface))]
	public Object CircleAttack;

	[EditInlineNew(typeof(AttackSelectorInterface))]
	public Object HoldAttacks;

	[EditInlineNew(typeof(ReactionSelectorInterface))]
	public Object ReactionSelector;

	public virtual AttackSelectorInterface GetSwipeAttacks()
	{
		return SwipeAttacks as AttackSelectorInterface;
	}

	public virtual AttackSelectorInterface GetTapAttacks()
	{
		return TapAttacks as AttackSelectorInterface;
	}

	public virtual AttackSelectorInterface GetCircleAttacks()
	{
		return CircleAttack as AttackSelectorInterface;
	}

	public virtual AttackSelectorInterface GetHoldAttacks()
	{
		return HoldAttacks as AttackSelectorInterface;
	}
}
