/*
 * A process that does nothing and never reports finishing. StateMachine uses it for its fallback
 * state, so that state produces no Finished events.
 */
using System;
using DortaRa;
using UnityEngine;

public class StateProcess_NoneParameters : ScriptableObject, StateProcessConstructionInterface
{
  public StateProcess Construct(StateContext context)
  {
    return new StateProcess_None();
  }
}

public class StateProcess_None : StateProcess
{
  public void StartProcess(StateEvent evt, System.Action<StateProcess> OnFinished)
  {
  }

  public void UpdateProcess(float deltaTime)
  {
  }

  public void InterruptProcess()
  {
  }
}
