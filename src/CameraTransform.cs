using UnityEngine;

/// <summary>
/// The camera's placement as the pipe builds it up: the base camera sets it, and each effect changes
/// it in place.
/// </summary>
public struct CameraTransform
{
	public Vector3 Position;
	public Quaternion Rotation;
	public float FOV;
}
