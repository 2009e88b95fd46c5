/*
 * Moves a projectile straight down in world space at a fixed speed each frame. SetTarget does
 * nothing, so the target never affects its path.
 */
using UnityEngine;

public class ProjectileMover_DropDown : ProjectileMover
{
	private Transform m_Transform;
	private float m_Speed;

	public ProjectileMover_DropDown(Transform transform,
	                                float speed) {
		m_Transform = transform;
		m_Speed = speed;
	}

	private Vector3 m_Velocity {
		get {
			return m_Speed * Vector3.down;
		}
	}

	public void Update(float deltaTime) {
		m_Transform.Translate (deltaTime * m_Velocity, Space.World);
	}

	public void SetTarget(ProjectileTarget target) {
	}
}
