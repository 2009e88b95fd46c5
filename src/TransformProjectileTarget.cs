/*
 * Target that follows a live Transform, so the arc mover and the strike check in Projectile track
 * it as it moves.
 */
using UnityEngine;

public struct TransformProjectileTarget : ProjectileTarget
{
	public Transform Transform;
	public TransformProjectileTarget(Transform transform) {
		Transform = transform;
	}
	public Vector3 Position { get { return Transform.position; } }
	public GameObject AsGameObject { get { return Transform.gameObject; } }
}
