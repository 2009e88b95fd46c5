/*
 * An event asset that matches incoming events by type, or, when its type is None, only by being
 * the same object.
 */
using UnityEngine;
using DortaRa;

public class StateEventParameters : ScriptableObject, StateEvent
{
  [SerializeField]
  private DortaRa.EventType type = DortaRa.EventType.None;

  public DortaRa.EventType Type { get { return type; } }

  public bool Matches(StateEvent evt)
  {
    return (Type != DortaRa.EventType.None && Type == evt.Type) ||
      (Type == DortaRa.EventType.None && this == evt);
  }
}
