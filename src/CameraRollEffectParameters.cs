/*
 * Angle and timing of one roll pushed through the roll controller.
 */
using UnityEngine;

public class CameraRollEffectParameters : ScriptableObject
{
	public float Angle = 1f;
	public float IncreaseTime = 0.1f;
	public float HoldTime = 0.5f;
}
