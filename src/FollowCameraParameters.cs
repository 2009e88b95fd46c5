/*
 * Settings for the follow camera; Construct targets the local player, so
 * PlayerController.LocalPlayer must exist by then.
 */
using UnityEngine;

public class FollowCameraParameters : CameraTransformBaseParameters
{
	public float SmoothTime = 0.1f;

	public AspectRatioArrayVector3 MoveOffsetWithAR = new AspectRatioArrayVector3();

	public Vector3 LookAtOffset = new Vector3(0f, 1.2f, 0f);

	public override CameraTransformBase Construct(CameraTransform initialTransform)
	{
		return new FollowCamera(this, initialTransform, PlayerController.LocalPlayer.transform);
	}
}
