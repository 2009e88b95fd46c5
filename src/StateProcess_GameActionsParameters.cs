/*
 * Builds, from a ScriptableObject asset, a state process that schedules each configured GameObject
 * action on the context object's ActionController when it starts. When the process is interrupted,
 * it finishes all of that controller's actions as interrupted. UpdateProcess does nothing and
 * StartProcess does not call OnFinished; the scheduled actions run on the controller's own timing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DortaRa;

public class StateProcess_GameActionsParameters : ScriptableObject, StateProcessConstructionInterface
{
    public ScheduledGameObjectAction[] Actions = new ScheduledGameObjectAction[0];
	
    #region Interface
    /// <summary>
    /// The context must implement GameObjectContextInterface; any other context throws instead of
    /// building a process.
    /// </summary>
    public StateProcess Construct(StateContext context) {
        var actionsContext = context as GameObjectContextInterface;

        if (actionsContext == null) {
            throw new Exception("Game object actions only works with game object.");
        }
        return new StateProcess_GameActions(actionsContext, Actions);
    }
    #endregion
}

public class StateProcess_GameActions : StateProcess
{
    IEnumerable<ScheduledGameObjectAction> m_Actions;
    
    GameObjectContextInterface m_GameObjectContext;
    

    public StateProcess_GameActions(GameObjectContextInterface goContext, IEnumerable<ScheduledGameObjectAction> actions) {
        m_GameObjectContext = goContext;
        m_Actions = actions;
    }

    #region Interface
    public void StartProcess(StateEvent evt, Action<StateProcess> OnFinished) {
        // Each action is scheduled at its own time, with the context object as argument and its
        // own condition; an empty list schedules nothing.
        foreach(ScheduledGameObjectAction action in m_Actions) {
            GameObject holder = m_GameObjectContext.GetGameObject;
            ActionController controller = holder.GetComponent<ActionController>();
            controller.ScheduleAction<GameObject>(action.Time, action.GameObjectAction, holder, action.GameObjectCondition);
        }
    }

    public void UpdateProcess(float deltaTime) {
    }
    
    /// <summary>
    /// Clear out all the actions that are currently ongoing (if any).
    /// </summary>
    public void InterruptProcess() {
        GameObject holder = m_GameObjectContext.GetGameObject;
        ActionController controller = holder.GetComponent<ActionController>();
        
        // Every action on the controller ends as interrupted, including ones scheduled by other
        // owners.
        controller.FinishAllActions(true);
    }
    #endregion
}
