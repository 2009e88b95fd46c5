/*
 * Tunable values for the boss-tracking camera shift, with a method that builds the effect.
 */
using UnityEngine;

public class CameraTrackBossEffectParameters : ScriptableObject
{
	public float MinSeparation = 1f;

	public float MaxSeparation = 10f;

	public float BossWeight = 0.5f;

	public float BlendInTime = 3f;

	public CameraTrackBossEffect Construct()
	{
		return new CameraTrackBossEffect(this);
	}
}
