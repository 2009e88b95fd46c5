using System;
using UnityEngine;

/// <summary>
/// An action on a GameObject, run Time seconds after it is scheduled if its condition (when set)
/// still holds then. The action and condition are assets, cast on read like ScheduledCombatAction's.
/// </summary>
[Serializable]
public class ScheduledGameObjectAction
{
	public float Time;
	[EditInlineNew(typeof(ActionInterface<GameObject>))]
	public UnityEngine.Object Action;
	[EditInlineNew(typeof(ConditionInterface<GameObject>))]
	public UnityEngine.Object Condition;

	/// <summary>
	/// Null when Action is not an ActionInterface of GameObject; the controller then skips it.
	/// </summary>
	public ActionInterface<GameObject> GameObjectAction
	{
		get { return Action as ActionInterface<GameObject>; }
	}

	/// <summary>
	/// Null when unset, which lets the action run unconditionally.
	/// </summary>
	public ConditionInterface<GameObject> GameObjectCondition
	{
		get { return Condition as ConditionInterface<GameObject>; }
	}
}
