/*
 * Asset setting the drop-down mover's speed, read by ProjectileFactory.
 */
using UnityEngine;

public class ProjectileMover_DropDownParameters : ScriptableObject,  ProjectileMoverParameters {
	public float Speed = 1.0f;
}
