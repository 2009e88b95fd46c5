/*
 * Fixed-point target with no GameObject, so Projectile never attacks through it.
 */
using UnityEngine;

public struct Vector3ProjectileTarget : ProjectileTarget
{
	public Vector3ProjectileTarget(Vector3 position) : this() {
		Position = position;
	}
	public Vector3 Position { get; set; }
	public GameObject AsGameObject { get { return null; } }
}
