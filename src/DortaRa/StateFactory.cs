/*
 * Turns state construction parameters into states: only parameters that are themselves a State are
 * accepted and returned unchanged, and anything else throws.
 */
using System;

namespace DortaRa
{
  public class StateFactory
  {
    public StateFactory()
    {
    }

    public State ConstructState(StateConstructionInterface parameters)
    {
      var state = parameters as State;
      if (state != null)
      {
        return state;
      }

      throw new Exception("Don't know how to construct a state using " + parameters);
    }
  }
}
