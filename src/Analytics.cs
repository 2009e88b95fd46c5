using UnityEngine;

/// <summary>
/// Reports faults that the front end finds in its own set-up.
/// </summary>
public static class Analytics
{
	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
