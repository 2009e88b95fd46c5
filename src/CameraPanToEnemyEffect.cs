using UnityEngine;

/// <summary>
/// Turns the camera toward an enemy: the pan rises over IncreaseTime, holds for HoldTime and falls
/// back over DecreaseTime; Stop starts the fall early. The camera aims at the point CenterOffsetToEnemy of
/// the way from the player to the enemy, turning between MinAngle and MaxAngle degrees, and not at
/// all while the enemy is within ScreenEdgeAngle of the view's centre.
/// </summary>
public class CameraPanToEnemyEffect : CameraTransformEffect
{
	private enum Phase
	{
		Idle,
		Increase,
		Hold,
		Decrease
	}

	private CameraPanToEnemyEffectParameters m_Parameters;

	/// <summary>
	/// The parameters of the pan under way.
	/// </summary>
	private CameraPanToEnemyEffectParameters m_ActiveParameters;

	private Transform m_PlayerTransform;

	private Transform m_EnemyTransform;

	private Phase m_Phase = Phase.Idle;

	/// <summary>
	/// How much of the pan is applied, from 0 to 1.
	/// </summary>
	private float m_Weight;

	private float m_HoldTimeLeft;

	public CameraPanToEnemyEffect(CameraPanToEnemyEffectParameters parameters, Transform playerTransform)
	{
		m_Parameters = parameters;
		m_PlayerTransform = playerTransform;
	}

	public bool IsFinished
	{
		get
		{
			// Stays in the pipe and rests at no pan between enemies.
			return false;
		}
	}

	/// <summary>
	/// Parameters given here apply to this pan only; null uses the effect's own.
	/// </summary>
	public void Start(Transform enemyTransform, CameraPanToEnemyEffectParameters parameters)
	{
		m_ActiveParameters = parameters ?? m_Parameters;
		m_EnemyTransform = enemyTransform;
		m_Phase = Phase.Increase;
	}

	public void Stop()
	{
		if (m_Phase != Phase.Idle)
		{
			m_Phase = Phase.Decrease;
		}
	}

	/// <summary>
	/// Replaces the effect's own parameters, used by later pans, and returns the old ones.
	/// </summary>
	public CameraPanToEnemyEffectParameters ReplaceParameters(CameraPanToEnemyEffectParameters parameters)
	{
		CameraPanToEnemyEffectParameters oldParameters = m_Parameters;
		m_Parameters = parameters;
		return oldParameters;
	}

	public void Update(float deltaTime, ref CameraTransform camTransform)
	{
		UpdateWeight(deltaTime);

		// The enemy may have been destroyed while the camera still looks at it.
		if (m_Weight <= 0f || m_EnemyTransform == null || m_PlayerTransform == null)
		{
			return;
		}

		float enemyAngle = YawTo(camTransform, m_EnemyTransform.position);
		if (Mathf.Abs(enemyAngle) <= m_ActiveParameters.ScreenEdgeAngle)
		{
			return;
		}

		Vector3 focus = Vector3.Lerp(m_PlayerTransform.position, m_EnemyTransform.position, m_ActiveParameters.CenterOffsetToEnemy);
		float angle = YawTo(camTransform, focus);
		float pan = Mathf.Sign(angle) * Mathf.Clamp(Mathf.Abs(angle), m_ActiveParameters.MinAngle, m_ActiveParameters.MaxAngle);
		camTransform.Rotation = Quaternion.AngleAxis(pan * m_Weight, Vector3.up) * camTransform.Rotation;
	}

	private void UpdateWeight(float deltaTime)
	{
		switch (m_Phase)
		{
		case Phase.Increase:
			m_Weight = StepTowards(m_Weight, 1f, deltaTime, m_ActiveParameters.IncreaseTime);
			if (m_Weight >= 1f)
			{
				m_HoldTimeLeft = m_ActiveParameters.HoldTime;
				m_Phase = Phase.Hold;
			}
			break;
		case Phase.Hold:
			m_HoldTimeLeft -= deltaTime;
			if (m_HoldTimeLeft <= 0f)
			{
				m_Phase = Phase.Decrease;
			}
			break;
		case Phase.Decrease:
			m_Weight = StepTowards(m_Weight, 0f, deltaTime, m_ActiveParameters.DecreaseTime);
			if (m_Weight <= 0f)
			{
				m_Phase = Phase.Idle;
			}
			break;
		}
	}

	/// <summary>
	/// Moves a weight toward the target at a rate that covers the full range in the given time; a
	/// time of zero or less gets there at once.
	/// </summary>
	private static float StepTowards(float weight, float target, float deltaTime, float time)
	{
		if (time <= 0f)
		{
			return target;
		}
		return Mathf.MoveTowards(weight, target, deltaTime / time);
	}

	/// <summary>
	/// Degrees the camera must turn about the vertical axis to face the point; positive turns right.
	/// </summary>
	private static float YawTo(CameraTransform camTransform, Vector3 point)
	{
		Vector3 forward = camTransform.Rotation * Vector3.forward;
		Vector3 toPoint = point - camTransform.Position;
		float forwardYaw = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
		float pointYaw = Mathf.Atan2(toPoint.x, toPoint.z) * Mathf.Rad2Deg;
		return Mathf.DeltaAngle(forwardYaw, pointYaw);
	}
}
