/*
 * Rolls the camera around its view axis using a three-stage lerper: it rises to a target angle,
 * holds, then returns to zero. AddRoll stacks onto the current roll and RollOpposite flips to the
 * other side. Both go through SetTargetRoll, which rewrites stages 0 and 1 and restarts from the
 * present value.
 */
using UnityEngine;

public class CameraRollEffectController : CameraTransformEffect
{
	private CameraRollEffectControllerParameters m_Parameters;

	private FloatStagesLerper m_CurrentRollDegrees = new FloatStagesLerper(3, Mathf.LerpAngle);

	public CameraRollEffectController(CameraRollEffectControllerParameters parameters)
	{
		m_Parameters = parameters;
		// Stage 2, the return to zero over DecreaseTime, is set only here; later calls rewrite
		// stages 0 and 1 only.
		m_CurrentRollDegrees.SetStage(2, 0f, m_Parameters.DecreaseTime);
	}

	public void AddRoll(CameraRollEffectParameters effectParameters)
	{
		AddRoll(effectParameters, 1f);
	}

	public void AddRoll(CameraRollEffectParameters effectParameters, float multiplier)
	{
		// Only the upper bound is capped: a current roll of 25 plus Angle 10 with MaxAngle 30
		// gives 30.
		float newRoll = Mathf.Min(m_Parameters.MaxAngle, m_CurrentRollDegrees.Value + effectParameters.Angle * multiplier);
		SetTargetRoll(newRoll, effectParameters.IncreaseTime, effectParameters.HoldTime);
	}

	public void SetTargetRoll(float newTarget, float increaseTime, float holdTime)
	{
		m_CurrentRollDegrees.SetStage(0, newTarget, increaseTime);
		m_CurrentRollDegrees.SetStage(1, newTarget, holdTime);
		m_CurrentRollDegrees.StartAtCurrent();
	}

	public void RollOpposite(CameraRollEffectParameters effectParameters)
	{
		// Mathf.Sign returns 1 for zero, so from no roll the target becomes -Angle; from -5 with
		// Angle 10 the target becomes +10.
		float currentSideRoll = Mathf.Min(m_Parameters.MaxAngle, effectParameters.Angle * Mathf.Sign(m_CurrentRollDegrees.Value));
		SetTargetRoll(currentSideRoll * -1f, effectParameters.IncreaseTime, effectParameters.HoldTime);
	}

	public void Update(float deltaTime, ref CameraTransform camTransform)
	{
		m_CurrentRollDegrees.Update(deltaTime);
		camTransform.Rotation *= Quaternion.Euler(0f, 0f, m_CurrentRollDegrees.Value);
	}

	public bool IsFinished
	{
		get
		{
			return false;
		}
	}
}
