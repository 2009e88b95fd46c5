/*
 * Reports whether a GameObject is a barricade by checking for a BarricadeBridge component.
 */
using UnityEngine;

public static class BarricadeExtensions
{
	public static bool IsBarricade(this GameObject gameObject)
	{
		return gameObject.GetComponent<BarricadeBridge>() != null;
	}
}
