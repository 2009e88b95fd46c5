/*
 * Asset holding the default EffectBinding list that a TableInternal searches.
 */
using UnityEngine;
using System.Collections.Generic;

// Scriptable Object

public class EffectsTable : ScriptableObject
{
	public List<EffectBinding> Table = new List<EffectBinding>();
}
