/*
 * Event types and the minimal event contract the state machine dispatches on.
 */
using UnityEngine;
using System;

namespace DortaRa
{
  public enum EventType
  {
    /// <summary>
    /// An event asset of this type matches only itself.
    /// </summary>
    None,
    Finished,
    Update,
    Interrupt,
    Activate,
    Deactivate,
    Create,
  }

  public interface StateEvent
  {
    EventType Type {get;}
  }

  public struct StateEventWrapper : StateEvent
  {
    public EventType Type { get; set; }
  }
}
