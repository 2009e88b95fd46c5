/*
 * Base for camera setups that build their camera from a starting transform.
 */
using UnityEngine;

public abstract class CameraTransformBaseParameters : ScriptableObject
{
	public abstract CameraTransformBase Construct(CameraTransform initialTransform);
}
