/*
 * Moves the camera along its own view direction by a distance from a three-stage lerper: rise to a
 * target, hold, then back to zero over BackToNormalTime. AddEffect stacks onto the current
 * distance within the set limits and restarts from the present value.
 */
using UnityEngine;

public class CameraTrackingEffectController : CameraTransformEffect
{
	private CameraTrackingEffectControllerParameters m_Parameters;

	private FloatStagesLerper m_CurrentTrackingDistance = new FloatStagesLerper(3, Mathf.Lerp);

	public CameraTrackingEffectController(CameraTrackingEffectControllerParameters parameters)
	{
		m_Parameters = parameters;
		m_CurrentTrackingDistance.SetStage(2, 0f, m_Parameters.BackToNormalTime);
	}

	public void AddEffect(CameraTrackingEffectParameters effectParameters)
	{
		AddEffect(effectParameters, 1f);
	}

	public void AddEffect(CameraTrackingEffectParameters effectParameters, float multiplier)
	{
		// Clamped to the range from -MaxTrackingBackwards to MaxTrackingForwards: current 0.95
		// plus Amount 0.1 with a forward limit of 1 gives 1.
		float newTarget = Mathf.Clamp(m_CurrentTrackingDistance.Value + effectParameters.Amount * multiplier, (0f - m_Parameters.MaxTrackingBackwards), m_Parameters.MaxTrackingForwards);
		SetTarget(newTarget, effectParameters.IncreaseTime, effectParameters.HoldTime);
	}

	public void SetTarget(float newTarget, float increaseTime, float holdTime)
	{
		m_CurrentTrackingDistance.SetStage(0, newTarget, increaseTime);
		m_CurrentTrackingDistance.SetStage(1, newTarget, holdTime);
		m_CurrentTrackingDistance.StartAtCurrent();
	}

	public void Update(float deltaTime, ref CameraTransform camTransform)
	{
		m_CurrentTrackingDistance.Update(deltaTime);
		// Rotating forward by the camera rotation moves the camera along its view direction;
		// negative distances pull it back.
		camTransform.Position += camTransform.Rotation * (m_CurrentTrackingDistance.Value * Vector3.forward);
	}

	public bool IsFinished
	{
		get
		{
			return false;
		}
	}
}
