using System;
using UnityEngine;

/// <summary>
/// A tag that can be put on a character. A tag with a FixedValue is one of the fixed flags and is
/// kept in a bit mask; a tag whose FixedValue is None is matched by the asset itself.
/// </summary>
public class CharacterTag : ScriptableObject
{
	[Flags]
	public enum Fixed
	{
		None = 0,
		MultiTarget = 1 << 0,
		NotTargetable = 1 << 1,
	}

	public Fixed FixedValue = Fixed.None;
}
