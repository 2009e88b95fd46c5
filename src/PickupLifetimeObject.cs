/*
 * Serializable wrapper exposing one inline-edited IPickupLifetimeDef object through a read-only
 * property.
 */
using System;
using UnityEngine;

[Serializable]
public class PickupLifetimeObject
{
	[SerializeField]
	[EditInlineNew(typeof(IPickupLifetimeDef))]
	UnityEngine.Object lifetimeType;

    public UnityEngine.Object Lifetime
    {
        get { return lifetimeType; }
    }
}
