/*
 * Keeps the camera at an offset from a follow target, easing toward it with SmoothDamp and no
 * speed cap, and aims it from that offset toward LookAtOffset. The constructor calls Start, which
 * snaps position and rotation without damping. With no target, Update returns the transform
 * unchanged.
 */
using UnityEngine;

public class FollowCamera : CameraTransformBase
{
	private FollowCameraParameters m_Parameters;

	private CameraTransform m_Transform;

	private Vector3 m_CurrentVelocity;

	private Transform m_FollowTarget;

	public FollowCamera(FollowCameraParameters parameters, CameraTransform initialTransform, Transform followTarget)
	{
		m_Parameters = parameters;
		m_Transform = initialTransform;
		m_FollowTarget = followTarget;
		Start();
	}

	public CameraTransform Update(float deltaTime)
	{
		if (m_FollowTarget != null)
		{
			Vector3 value = m_FollowTarget.position + m_Parameters.MoveOffsetWithAR.GetValue();
			m_Transform.Position = Vector3.SmoothDamp(m_Transform.Position, value, ref m_CurrentVelocity, m_Parameters.SmoothTime, float.PositiveInfinity, deltaTime);
			// The aim depends only on the two offsets, not on the damped position, so it stays
			// constant while the camera lags behind.
			m_Transform.Rotation.SetLookRotation((m_Parameters.LookAtOffset - m_Parameters.MoveOffsetWithAR.GetValue()).normalized);
		}
		return m_Transform;
	}

	public void Start()
	{
		if (m_FollowTarget != null)
		{
			m_Transform.Position = m_FollowTarget.position + m_Parameters.MoveOffsetWithAR.GetValue();
			m_Transform.Rotation.SetLookRotation((m_Parameters.LookAtOffset - m_Parameters.MoveOffsetWithAR.GetValue()).normalized);
		}
	}
}
