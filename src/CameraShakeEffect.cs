/*
 * Shakes the camera by adding Perlin-noise offsets to its rotation and position, both scaled by
 * one intensity value. The constructor sets the intensity's three stages once: up to Intensity,
 * hold, then down to zero. After the last stage ends, IsFinished reports true.
 */
using UnityEngine;

public class CameraShakeEffect : CameraTransformEffect
{
	private CameraShakeEffectParameters m_Parameters;

	private FloatStagesLerper m_ShakeIntensity = new FloatStagesLerper(3, Mathf.LerpAngle);

	private PerlinNoiseWaveVector m_PositionWave;

	private PerlinNoiseWaveVector m_RotationWave;

	public CameraShakeEffect(CameraShakeEffectParameters parameters)
	{
		m_Parameters = parameters;
		m_ShakeIntensity.SetStage(0, m_Parameters.Intensity, m_Parameters.IncreaseTime);
		m_ShakeIntensity.SetStage(1, m_Parameters.Intensity, m_Parameters.HoldTime);
		m_ShakeIntensity.SetStage(2, 0f, m_Parameters.DecreaseTime);
		// Starting from zero intensity makes the shake fade in over IncreaseTime.
		m_ShakeIntensity.StartAt(0f);
		Vector3 positionAmplitude = new Vector3(m_Parameters.SidewaysMovement, m_Parameters.UpDownMovement, m_Parameters.ForwardBackwardMovement);
		m_PositionWave = new PerlinNoiseWaveVector(m_Parameters.Frequency, positionAmplitude);
		// Panning, tilting and rolling become Euler x, y and z amplitudes, in degrees, once passed
		// to Quaternion.Euler.
		Vector3 rotationAmplitude = new Vector3(m_Parameters.Panning, m_Parameters.Tilting, m_Parameters.Rolling);
		m_RotationWave = new PerlinNoiseWaveVector(m_Parameters.Frequency, rotationAmplitude);
	}

	public void Update(float deltaTime, ref CameraTransform camTransform)
	{
		m_ShakeIntensity.Update(deltaTime);
		m_PositionWave.Update(deltaTime);
		m_RotationWave.Update(deltaTime);
		Vector3 euler = m_ShakeIntensity.Value * m_RotationWave.Sample();
		camTransform.Rotation *= Quaternion.Euler(euler);
		Vector3 positionOffset = m_ShakeIntensity.Value * m_PositionWave.Sample();
		camTransform.Position += positionOffset;
	}

	public bool IsFinished
	{
		get
		{
			return m_ShakeIntensity.IsAtEnd;
		}
	}
}
