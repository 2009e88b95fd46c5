using UnityEngine;

public static class NTMaths
{
	public static float Square(float value)
	{
		return value * value;
	}

	/// <summary>
	/// Multiplies each axis of the vector by its own factor.
	/// </summary>
	public static Vector3 MultiplyBy(Vector3 vector, float x, float y, float z)
	{
		return new Vector3(vector.x * x, vector.y * y, vector.z * z);
	}

	/// <summary>
	/// Richards' curve: rises from lower to upper around midPoint, growthRate setting how steep.
	/// </summary>
	public static float GeneralisedLogisticFunction(float lower, float upper, float growthRate, float shape, float q, float midPoint, float t)
	{
		return lower + (upper - lower) / Mathf.Pow(1.0f + q * Mathf.Exp(-growthRate * (t - midPoint)), 1.0f / shape);
	}
}
