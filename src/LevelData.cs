using UnityEngine;

/// <summary>
/// The playable stretch of the current floor: its two outer sides, left first, and the sides of
/// the section being played.
/// </summary>
public class LevelData
{
	public Vector3[] LevelSides = new Vector3[2];
	public Vector3[] CurrentSectionSides = new Vector3[2];

	public float GetLevelLengthX()
	{
		return LevelSides[1].x - LevelSides[0].x;
	}
}
