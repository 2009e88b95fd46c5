using System;
using UnityEngine;

/// <summary>
/// Counts a whole number from one value to another over a set time, for the money labels.
/// </summary>
[Serializable]
public class IntLerper
{
	/// <summary>
	/// Seconds a count takes, whatever the distance between the two values.
	/// </summary>
	public float duration = 1.0f;

	private int startValue;
	private int targetValue;
	private float timeElapsed;
	private bool counting;

	public void StartLerp(int from, int to)
	{
		startValue = from;
		targetValue = to;
		timeElapsed = 0.0f;
		counting = true;
	}

	public bool IsCounting()
	{
		return counting;
	}

	/// <summary>
	/// Advances the count and gives the value reached. Returns true once the count has ended, and
	/// the value is then the target.
	/// </summary>
	public bool DoLerp(float deltaTime, out int value)
	{
		if (counting)
		{
			timeElapsed += deltaTime;
			if (timeElapsed < duration)
			{
				value = Mathf.RoundToInt(Mathf.Lerp(startValue, targetValue, timeElapsed / duration));
				return false;
			}
			counting = false;
		}

		value = targetValue;
		return true;
	}

	/// <summary>
	/// Ends the count; the next DoLerp gives the target.
	/// </summary>
	public void SkipToTheEnd()
	{
		counting = false;
	}
}
