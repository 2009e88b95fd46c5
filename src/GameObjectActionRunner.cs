/*
 * Schedules an inspector-set list of timed actions on this component's own GameObject at Start.
 * The extension method passes each entry's time, action and condition to ScheduleAction. A null
 * list schedules nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class ScheduledGameObjectActionHelper
{
	public static void ScheduleGameObjectActions (this ActionController actionController, IEnumerable<ScheduledGameObjectAction> actions, GameObject gameObject)
	{
		if(actions != null)
		{
			foreach (ScheduledGameObjectAction action in actions)
			{
				actionController.ScheduleAction(action.Time, action.GameObjectAction, gameObject, action.GameObjectCondition);
			}
		}
	}
}

[AddComponentMenu("Action/GameObject Action Runner")]
public class GameObjectActionRunner : ActionController {
	
	public ScheduledGameObjectAction[] Actions;
	
	void Start()
	{
		this.ScheduleGameObjectActions(Actions, this.gameObject);
	}
}
