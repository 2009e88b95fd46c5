using UnityEngine;

/// <summary>
/// An asset that builds an AI behaviour for an enemy; an abstract class rather than an interface so
/// that Unity can serialize fields of this type.
/// </summary>
public abstract class BehaviourFactoryInterface : ScriptableObject
{
	public abstract AIBehaviour ConstructBehaviour(GameObject Owner);
}
