/*
 * Asset settings for the arc mover, read by ProjectileFactory.
 */
using UnityEngine;

public class ProjectileMover_ArcToTargetParameters : ScriptableObject,  ProjectileMoverParameters {
	public float Speed = 1.0f;
	public float InitialUpwardsSpeed = 1.0f;
	public float TargetHeight = 2.0f;
}
