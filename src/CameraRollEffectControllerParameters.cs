/*
 * Roll cap and return-to-zero time for the roll controller.
 */
using UnityEngine;

public class CameraRollEffectControllerParameters : ScriptableObject
{
	public float MaxAngle = 30f;
	public float DecreaseTime = 0.3f;
}
