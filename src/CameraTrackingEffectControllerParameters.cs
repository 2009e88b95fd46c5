/*
 * Limits and return-to-zero time for the tracking controller.
 */
using UnityEngine;

public class CameraTrackingEffectControllerParameters : ScriptableObject
{
	public float BackToNormalTime = 1f;

	public float MaxTrackingForwards = 1f;

	public float MaxTrackingBackwards = 2f;
}
