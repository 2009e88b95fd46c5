/*
 * Builds the process for a state from its parameters, throwing on null.
 */
using System;

namespace DortaRa
{
  public class StateProcessFactory
  {
    StateContext m_Context;

    public StateProcessFactory(StateContext context)
    {
      m_Context = context;
    }

    public StateProcess ConstructStateProcess(StateProcessConstructionInterface parameters)
    {
      if (parameters == null)
      {
        throw new Exception("No process parameters set");
      }

      // Multi-process parameters receive the factory itself, so each sub-process is built through
      // the same rules, while all other parameters get the shared context.
      var multiProcessParameters = parameters as StateProcess_MultipleProcessesParameters;
      if (multiProcessParameters != null)
      {
        return multiProcessParameters.Construct(this);
      }

      return parameters.Construct(m_Context);
    }
  }
}
