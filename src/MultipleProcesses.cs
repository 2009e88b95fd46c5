/*
 * Editor-set parameters for a process made of several sub-processes. StateProcessFactory routes
 * these parameters to the overload taking the factory, which builds each sub-process through that
 * factory and adds it with its WaitForFinish flag.
 */
using System;
using UnityEngine;
using DortaRa;

[Serializable]
public class SubProcessParameters
{
  public bool WaitForFinish;

  [EditInlineNew(typeof(StateProcessConstructionInterface))]
  public ScriptableObject Process;
}

public class StateProcess_MultipleProcessesParameters : ScriptableObject, StateProcessConstructionInterface
{
  public SubProcessParameters[] Processes;

  public StateProcess Construct(StateContext context)
  {
    throw new Exception("Require a StateProcessFactory to construct a StateProcess_MultipleProcessesParameters");
  }

  public StateProcess Construct(StateProcessFactory processFactory)
  {
    StateProcess_MultipleProcesses process = new StateProcess_MultipleProcesses();

    foreach (SubProcessParameters processParameters in this.Processes)
    {
      // A Process asset that does not implement StateProcessConstructionInterface becomes null
      // here, and the factory throws for it.
      var subProcess = processFactory.ConstructStateProcess(processParameters.Process as StateProcessConstructionInterface);
      process.AddProcess(subProcess, processParameters.WaitForFinish);
    }

    return process;
  }
}
