/*
 * Inspector-configured state data: a state asset holds a process, transitions and actions, each
 * gated by an event asset and an optional condition. StateParameters is both a State and its own
 * construction parameters, so StateFactory returns it unchanged.
 */
using UnityEngine;
using DortaRa;
using System;

[Serializable]
public class StateTransitionParameters
{
  [ObjectAsType("Parameters/StateEvents")]
  public StateEventParameters Event;

  [EditInlineNew(typeof(StateConstructionInterface))]
  public ScriptableObject TargetState;

  [EditInlineNew(typeof(StateTransitionCondition))]
  public ScriptableObject Condition;

  public bool IsValid(StateContext context, StateEvent evt)
  {
    // A transition applies when its event matches and either no condition is set or the condition
    // accepts the context and event.
    return Event.Matches(evt) && (Condition == null || (Condition as StateTransitionCondition).IsValid(context, evt));
  }
}

[Serializable]
public class StateActionParameters
{
  [ObjectAsType("Parameters/StateEvents")]
  public StateEventParameters Event;

  [EditInlineNew(typeof(StateTransitionCondition))]
  public ScriptableObject Condition;

  [EditInlineNew(typeof(ActionInterface<GameObject>))]
  public UnityEngine.Object Action;

  public bool IsValid(StateContext context, StateEvent evt)
  {
    return Event.Matches(evt) && (Condition == null || (Condition as StateTransitionCondition).IsValid(context, evt));
  }
}

public class StateParameters : ScriptableObject, State, StateConstructionInterface
{
  [EditInlineNew(typeof(StateProcessConstructionInterface))]
  public ScriptableObject Process;
  public StateTransitionParameters[] Transitions;
  /// <summary>
  /// Defaults to empty so that states built in code, such as StateMachine's fallback state, have no
  /// actions.
  /// </summary>
  public StateActionParameters[] Actions = new StateActionParameters[0];

  public ScriptableObject GetProcess()
  {
    return Process;
  }

  public StateTransitionParameters[] GetTransitions()
  {
    return Transitions;
  }

  public StateActionParameters[] GetActions()
  {
    return Actions;
  }

  // State
  public StateConstructionInterface FindNextState(StateContext context, StateEvent evt)
  {
    StateTransitionParameters result = null;
    // Transitions are tried in array order and the first valid one wins, even if later ones also
    // match. When none is valid, this returns null.
    foreach (StateTransitionParameters iter in Transitions)
    {
      if (iter.IsValid(context, evt))
      {
        result = iter;
        break;
      }
    }

    if (result == null)
    {
      return null;
    }

    return result.TargetState as StateConstructionInterface;
  }

  public StateProcessConstructionInterface GetProcessConstructionInterface()
  {
    return Process as StateProcessConstructionInterface;
  }

  public void ProcessStateActions(StateContext context, StateEvent evt)
  {
    // Actions run only for contexts exposing a GameObject that has an ActionController, and
    // otherwise the call does nothing.
    if (!(context is GameObjectContextInterface))
    {
      return;
    }

    GameObject gameObject = (context as GameObjectContextInterface).GetGameObject;
    ActionController actionController = gameObject.GetComponent<ActionController>();
    if (actionController == null)
    {
      return;
    }

    // Every valid action is scheduled, not just the first. StateMachine.ProcessEvent calls this
    // before choosing a transition, so these actions belong to the state being left.
    foreach (StateActionParameters action in Actions)
    {
      if (!action.IsValid(context, evt)) { continue; }

      var parameters = action.Action as ActionInterface<GameObject>;
      actionController.ScheduleAction<GameObject>(0.0f, parameters, gameObject, null);
    }
  }
}
