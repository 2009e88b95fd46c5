/*
 * Singleton registry of parameterless debug-drawing callbacks, kept in two separate lists: general
 * displays and gizmo displays. Components register and unregister callbacks through the shared
 * instance, and null callbacks are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugManager : SingletonBehaviour<DebugManager>
{
	public delegate void DebugDisplayDelegate();
	
	
	public bool ShowDebugDisplay = true;
	/// <summary>
	/// Add accepts duplicates, and Remove drops only the first matching entry, so a callback added
	/// twice needs two removals.
	/// </summary>
	List<DebugDisplayDelegate> debugDisplays = new List<DebugDisplayDelegate>();
	List<DebugDisplayDelegate> gizmoDebugDisplays = new List<DebugDisplayDelegate>();

	public void AddDebugDisplay( DebugDisplayDelegate displayDelegate )
	{
		if(displayDelegate != null)
		{
			debugDisplays.Add(displayDelegate);
		}
	}
	
	public void RemoveDebugDisplay( DebugDisplayDelegate displayDelegate )
	{
		if(displayDelegate != null)
		{
			debugDisplays.Remove(displayDelegate);
		}
	}

	public void AddGizmoDebugDisplay( DebugDisplayDelegate displayDelegate )
	{
		if(displayDelegate != null)
		{
			gizmoDebugDisplays.Add(displayDelegate);
		}
	}
	
	public void RemoveGizmoDebugDisplay( DebugDisplayDelegate displayDelegate )
	{
		if(displayDelegate != null)
		{
			gizmoDebugDisplays.Remove(displayDelegate);
		}
	}
}
