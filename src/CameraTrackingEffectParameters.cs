/*
 * Size and timing of one tracking push passed to AddEffect.
 */
using UnityEngine;

public class CameraTrackingEffectParameters : ScriptableObject
{
	public float Amount = 0.1f;

	public float IncreaseTime = 0.1f;

	public float HoldTime = 0.5f;
}
