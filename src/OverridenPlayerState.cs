/*
 * A player state that, for each of the four attack categories, either supplies its own attack set
 * or passes the request through to OriginalState.
 */
using UnityEngine;

public class OverridenPlayerState : PlayerState
{
	/// <summary>
	/// Read for every category whose override flag is false, so it must be set unless all four
	/// flags are true.
	/// </summary>
	public PlayerState OriginalState;
	
	//Attack override
	public bool OverrideSwipeAttacks;
	public bool OverrideTapAttacks;
	public bool OverrideCircleAttacks;
	public bool OverrideHoldAttacks;
	public override AttackSelectorInterface GetSwipeAttacks() 
	{
		if(OverrideSwipeAttacks)
			return SwipeAttacks as AttackSelectorInterface;
		else
			return OriginalState.GetSwipeAttacks();
	}

	public override AttackSelectorInterface GetTapAttacks() 
	{
		if(OverrideTapAttacks)
			return TapAttacks as AttackSelectorInterface;
		else
			return OriginalState.GetTapAttacks();
	}

	public override AttackSelectorInterface GetCircleAttacks() 
	{
		if(OverrideCircleAttacks)
			return CircleAttack as AttackSelectorInterface;
		else
			return OriginalState.GetCircleAttacks();
	}

	public override AttackSelectorInterface GetHoldAttacks() 
	{
		if(OverrideHoldAttacks)
			return HoldAttacks as AttackSelectorInterface;
		else
			return OriginalState.GetHoldAttacks();
	}
}
