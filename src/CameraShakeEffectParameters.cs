/*
 * Tunable values for a camera shake: intensity envelope timings, noise frequency, and per-axis
 * amplitudes for rotation and position.
 */
using UnityEngine;

public class CameraShakeEffectParameters : ScriptableObject
{
	public float Intensity = 1f;

	public float Frequency = 1f;

	public float IncreaseTime = 0.05f;

	public float HoldTime = 0.2f;

	public float DecreaseTime = 0.1f;

	public float Panning = 0.2f;

	public float Tilting = 0.2f;

	public float Rolling = 0.05f;

	public float SidewaysMovement = 0.1f;

	public float UpDownMovement = 0.1f;

	public float ForwardBackwardMovement = 0.1f;
}
