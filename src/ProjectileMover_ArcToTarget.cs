/*
 * Moves a projectile at a constant horizontal speed toward the target. Vertically, it uses an
 * acceleration that it recomputes each frame while above the target height. SetTarget must run
 * before Update, because it sets the direction and the target that the acceleration reads.
 */
using UnityEngine;

public class ProjectileMover_ArcToTarget : ProjectileMover
{
	private Transform m_Transform;
	private float m_ForwardSpeed;
	private Vector3 m_ForwardDirection;
	private float m_UpwardsSpeed;
	private float m_TargetHeight;
	private ProjectileTarget m_Target;
	private float m_Acceleration;
	
	public ProjectileMover_ArcToTarget(Transform transform,
	                                   float speed,
	                                   float initialUpwardsSpeed,
	                                   float targetHeight) {
		m_Transform = transform;
		m_ForwardSpeed = speed;
		m_UpwardsSpeed = initialUpwardsSpeed;
		m_TargetHeight = targetHeight;
	}

	private Vector3 ForwardVelocity {
		get {
			return m_ForwardSpeed * m_ForwardDirection;
		}
	}

	private Vector3 UpwardVelocity {
		get {
			return m_UpwardsSpeed * Vector3.up;
		}
	}

	public void Update(float deltaTime) {
		m_Transform.Translate (deltaTime * ForwardVelocity, Space.World);
		// Below the target height the acceleration keeps its last value, which starts at zero, so
		// a projectile launched below that height climbs at its initial speed.
		if (m_Transform.position.y > m_TargetHeight) {
			UpdateAcceleration(deltaTime);
		}
		m_UpwardsSpeed += deltaTime * m_Acceleration;
		m_Transform.Translate (deltaTime * UpwardVelocity, Space.World);
	}

	private void UpdateAcceleration(float deltaTime) {
		float forwardDistance = Mathf.Abs (m_Target.Position.x - m_Transform.position.x);
		float timeToTarget = forwardDistance / m_ForwardSpeed;
		float height = m_Transform.position.y - m_TargetHeight;
		// Aims to cover the height gap in the time needed to reach the target along x. For
		// example, 4 units ahead at speed 2 gives a time of 2, and 3 units above with upward speed
		// 1 gives a numerator of 2·(-3 - 2) = -10. The Min with zero means it can only pull
		// downward.
		m_Acceleration = Mathf.Min (0.0f, 2.0f * (-height - m_UpwardsSpeed * timeToTarget) / NTMaths.Square (timeToTarget));
	}

	public void SetTarget(ProjectileTarget target) {
		m_Target = target;
		Vector3 offset = target.Position - m_Transform.position;
		offset.y = 0;
		m_ForwardDirection = offset.normalized;
	}
}
