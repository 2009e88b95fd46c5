/*
 * Declares serializable scheduled-action containers, an extension that schedules them on an
 * ActionController, two yield-instruction types that carry flags, and an action asset that enables
 * a cinematic shot found by tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HELPERS;
using UnityEngine;

/// <summary>
/// Concrete serializable subtype of ScheduledGameObjectAction with no added members.
/// </summary>
[Serializable]
public class ScheduledAction : ScheduledGameObjectAction
{

}

[Serializable]
public class ActionContainer
{
	public System.Collections.Generic.List<ScheduledAction> Actions = new System.Collections.Generic.List <ScheduledAction>();
}

public static class ScheduledActionHelper
{
	/// <summary>
	/// Upcasts each action and passes the sequence to the base helper along with the controller and
	/// the target object.
	/// </summary>
	public static void ScheduleGameObjectActions (this ActionController actionController, IEnumerable<ScheduledAction> actions, GameObject gameObject)
	{
		ScheduledGameObjectActionHelper.ScheduleGameObjectActions(actionController, actions.Cast<ScheduledGameObjectAction>(), gameObject);
	}
}
/// <summary>
/// Yield instruction carrying an interruption flag.
/// </summary>
public class WaitForFinish : YieldInstruction
{
	public bool WasInterrupted;
}
/// <summary>
/// Adds a second instruction to wait on and a flag marking that instruction as finished.
/// </summary>
public class WaitForFinishOr : WaitForFinish
{
	public bool OtherFinished = false;
	public YieldInstruction OtherWaitInstruction;

	public WaitForFinishOr (YieldInstruction other)
	{
		OtherWaitInstruction = other;
	}
}

public class ActionTriggerCinematic : ScriptableObject, ActionInterface<GameObject>
{
	[ShowAsTag]
	public string CinematicObjectTag;

	/// <summary>
	/// Stops quietly if the tag is invalid, no object has the tag, or that object lacks a
	/// PlayCinematicShot. Otherwise it enables the component and ends in the same step.
	/// </summary>
	public IEnumerator Run (GameObject gameObject)
	{
		if (!CinematicObjectTag.IsTagValid())
		{
			yield break;
		}
		GameObject cinematicObject = GameObject.FindGameObjectWithTag(CinematicObjectTag);
		if (cinematicObject == null)
		{
			yield break;
		}
		
		PlayCinematicShot cinematic = cinematicObject.GetComponent<PlayCinematicShot>();
		if (cinematic == null)
		{
			yield break;
		}
		cinematic.enabled = true;
	}

	/// <summary>
	/// Does nothing on finish or interruption, so the cinematic component stays enabled.
	/// </summary>
	public void Finish (GameObject gameObject, bool interrupted)
	{
	}
}
