/*
 * Base for asset-based actions whose Execute returns a bool.
 */
using UnityEngine;

public abstract class IGMActionEvent : ScriptableObject
{
    public abstract bool Execute();
}
