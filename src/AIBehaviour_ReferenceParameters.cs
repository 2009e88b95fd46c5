using UnityEngine;

/// <summary>
/// Builds the behaviour every enemy has unless told otherwise: it closes in when given a combat
/// token and attacks with its state's attacks. A ranged enemy falls back on it when out of ammo.
/// </summary>
public class AIBehaviour_ReferenceParameters : BehaviourFactoryInterface
{
	public override AIBehaviour ConstructBehaviour(GameObject Owner)
	{
		AIBehaviour behaviour = new AIBehaviour_Reference(Owner, Owner.GetComponent<MovementController>(), Owner.GetComponent<CombatController>());
		behaviour.Start();
		return behaviour;
	}
}
