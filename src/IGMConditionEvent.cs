/*
 * Base for asset-based checks evaluated against an owner GameObject.
 */
using UnityEngine;

public abstract class IGMConditionEvent : ScriptableObject
{
    public abstract bool Evaluate(GameObject owner);
}
