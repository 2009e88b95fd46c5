using UnityEngine;

/// <summary>
/// An attack that can be wound up first: the windup clip plays while the player holds, and the
/// attack itself is released by the next tap.
/// </summary>
public class AttackWithWindupParameters : AttackParameters
{
	public AnimationClip WindupAnimation = null;
}
