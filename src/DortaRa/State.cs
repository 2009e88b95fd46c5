namespace DortaRa
{
  /// <summary>
  /// One state of a StateMachine: it names the process to run while active, the state an event
  /// leads to, and the actions an event triggers.
  /// </summary>
  public interface State
  {
    /// <summary>
    /// Null when the event leads nowhere, so the machine stays in this state.
    /// </summary>
    StateConstructionInterface FindNextState(StateContext context, StateEvent evt);
    StateProcessConstructionInterface GetProcessConstructionInterface();
    void ProcessStateActions(StateContext context, StateEvent evt);
  }
}
