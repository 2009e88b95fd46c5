using System;

namespace DortaRa
{
  /// <summary>
  /// The work a state does while it is current.
  /// </summary>
  public interface StateProcess
  {
    /// <summary>
    /// OnFinished is called when the process ends by itself; some processes never call it.
    /// </summary>
    void StartProcess(StateEvent evt, Action<StateProcess> OnFinished);
    void UpdateProcess(float deltaTime);
    /// <summary>
    /// Stops the process without calling OnFinished.
    /// </summary>
    void InterruptProcess();
  }
}
