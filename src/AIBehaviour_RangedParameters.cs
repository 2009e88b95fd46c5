using UnityEngine;

/// <summary>
/// Builds the behaviour of an enemy that attacks from where it stands by throwing projectiles, for
/// AIBehaviourComponent_Ranged.
/// </summary>
public class AIBehaviour_RangedParameters : BehaviourFactoryInterface
{
	/// <summary>
	/// The throw the enemy plays as its attack; the projectile does the striking.
	/// </summary>
	public AttackParameters ThrowAttack;
	public ProjectileParameters Projectile;
	public int Ammo = 3;

	public override AIBehaviour ConstructBehaviour(GameObject Owner)
	{
		return new AIBehaviour_Ranged(this, Owner);
	}
}
