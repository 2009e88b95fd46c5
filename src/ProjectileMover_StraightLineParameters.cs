/*
 * Asset setting the straight mover's speed and the fixed y it flies at.
 */
using UnityEngine;

public class ProjectileMover_StraightLineParameters : ScriptableObject,  ProjectileMoverParameters {
	public float Speed = 1;
	public float VisualHeight = 1;
}
