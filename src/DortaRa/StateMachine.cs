/*
 * Drives one object's states. Events passed to ProcessEvent run the current state's actions, then
 * may select a transition whose target replaces the current state and its running process. Update
 * repeats an Update event until no transition fires, then ticks the process. A finishing process
 * calls OnProcessFinished, which dispatches a Finished event. Start must run before any events,
 * since the current state is null until then.
 */
using System;

namespace DortaRa
{
  public class StateMachine
  {
    StateFactory m_StateFactory;
    StateProcessFactory m_ProcessFactory;
    StateContext m_Context;

    State m_CurrentState;
    State m_NoneState;
    StateProcess m_CurrentProcess;
    StateConstructionInterface m_InitialState;
    bool ChangingState;

    public StateMachine(StateFactory stateFactory, StateProcessFactory processFactory, StateContext context, StateConstructionInterface initialState)
    {
      m_StateFactory = stateFactory;
      m_ProcessFactory = processFactory;
      m_Context = context;
      m_InitialState = initialState;

      // The fallback state used by SetNoneState has no transitions and a process that does
      // nothing, so while it is current, events neither schedule actions nor change state.
      var parameters = UnityEngine.ScriptableObject.CreateInstance<StateParameters>();
      parameters.Transitions = new StateTransitionParameters[0];
      parameters.Process = UnityEngine.ScriptableObject.CreateInstance<StateProcess_NoneParameters>();
      m_NoneState = m_StateFactory.ConstructState(parameters);
    }

    public void Start()
    {
      var state = m_StateFactory.ConstructState(m_InitialState);
      ChangeState(state, null);
    }

    public bool ChangeState(State newState, StateEvent evt)
    {
      // States are compared by reference. Since StateFactory returns the parameters asset itself,
      // a transition back to the current asset returns false and leaves the process running.
      if (m_CurrentState == newState) { return false; }

      ChangingState = true;
      if (m_CurrentState != newState)
      {
        m_CurrentState = newState;

        var processParameters = newState.GetProcessConstructionInterface();
        var process = m_ProcessFactory.ConstructStateProcess(processParameters);
        if (process != m_CurrentProcess)
        {
          if (m_CurrentProcess != null)
          {
            m_CurrentProcess.InterruptProcess();
          }

          m_CurrentProcess = process;
          // The previous process is interrupted before the new one starts, and evt is null when
          // this is called from Start.
          m_CurrentProcess.StartProcess(evt, OnProcessFinished);
        }
      }
      ChangingState = false;
      return true;
    }

    public void SetNoneState()
    {
      m_CurrentState = m_NoneState;
      if (m_CurrentProcess != null)
      {
        m_CurrentProcess.InterruptProcess();
      }
      m_CurrentProcess = null;
    }

    public bool ProcessEvent(StateEvent evt)
    {
      m_CurrentState.ProcessStateActions(m_Context, evt);

      StateConstructionInterface nextState = m_CurrentState.FindNextState(m_Context, evt);
      if (nextState != null)
      {
        var state = m_StateFactory.ConstructState(nextState);
        return ChangeState(state, evt);
      }

      return false;
    }

    public bool CanProcessEvent(StateEvent evt)
    {
      StateConstructionInterface nextState = m_CurrentState.FindNextState(m_Context, evt);
      return (nextState != null);
    }

    public void Update(float deltaTime)
    {
      var evt = new StateEventWrapper();
      evt.Type = EventType.Update;
      // Each state change triggers another Update event, so chained transitions all settle in the
      // same frame before the process is ticked.
      for (; ProcessEvent(evt); )
      {
      }

      // Skipped while no process is running, e.g. after SetNoneState.
      if (m_CurrentProcess != null)
      {
        m_CurrentProcess.UpdateProcess(deltaTime);
      }
    }

    void OnProcessFinished(StateProcess process)
    {
      var evt = new StateEventWrapper();
      evt.Type = EventType.Finished;
      ProcessEvent(evt);
    }
  }
}
