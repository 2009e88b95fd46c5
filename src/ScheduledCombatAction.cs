/*
 * Serializable entry that pairs a time with a combat-context condition and action, both edited
 * inline.
 */
using System;
using UnityEngine;

[Serializable]
public class ScheduledCombatAction
{
	public float Time;
	[EditInlineNew(typeof(ConditionInterface<CombatContextInterface>))]
	public UnityEngine.Object Condition;
	[EditInlineNew(typeof(ActionInterface<CombatContextInterface>))]
	public UnityEngine.Object Action;
}
