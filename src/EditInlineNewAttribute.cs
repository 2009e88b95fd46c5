using System;
using UnityEngine;

/// <summary>
/// Editor metadata: the field holds an asset created in place, of one of the given types, or of
/// the field's own type when none is given.
/// </summary>
public class EditInlineNewAttribute : PropertyAttribute
{
	public Type[] Types;

	public EditInlineNewAttribute()
	{
		Types = new Type[0];
	}

	public EditInlineNewAttribute(Type type)
	{
		Types = new Type[] { type };
	}

	public EditInlineNewAttribute(Type[] types)
	{
		Types = types;
	}
}
