using System;
using System.Collections.Generic;
using DortaRa;

/// <summary>
/// Runs several processes side by side. It finishes once every process added with waitForFinish
/// has finished; with none to wait for, it runs until interrupted.
/// </summary>
public class StateProcess_MultipleProcesses : StateProcess
{
  private List<StateProcess> m_Processes = new List<StateProcess>();
  private List<StateProcess> m_WaitingFor = new List<StateProcess>();
  private List<StateProcess> m_Running = new List<StateProcess>();
  private Action<StateProcess> m_ProcessFinished;
  private bool m_Interrupted;

  public void AddProcess(StateProcess process, bool waitForFinish)
  {
    m_Processes.Add(process);
    if (waitForFinish)
    {
      m_WaitingFor.Add(process);
    }
  }

  public void StartProcess(StateEvent evt, Action<StateProcess> OnFinished)
  {
    m_ProcessFinished = OnFinished;
    m_Running.AddRange(m_Processes);
    foreach (StateProcess process in m_Processes)
    {
      process.StartProcess(evt, OnSubProcessFinished);
      // A sub-process that finishes at once can end this one and change the state; the rest are
      // then not started.
      if (m_Interrupted)
      {
        return;
      }
    }
  }

  private void OnSubProcessFinished(StateProcess process)
  {
    m_Running.Remove(process);
    if (!m_WaitingFor.Remove(process) || m_WaitingFor.Count > 0)
    {
      return;
    }

    Action<StateProcess> finished = m_ProcessFinished;
    m_ProcessFinished = null;
    if (finished != null)
    {
      finished(this);
    }
  }

  public void UpdateProcess(float deltaTime)
  {
    foreach (StateProcess process in m_Running.ToArray())
    {
      process.UpdateProcess(deltaTime);
    }
  }

  public void InterruptProcess()
  {
    m_Interrupted = true;
    m_ProcessFinished = null;
    foreach (StateProcess process in m_Running.ToArray())
    {
      process.InterruptProcess();
    }
    m_Running.Clear();
  }
}
