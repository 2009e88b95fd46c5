/*
 * Moves a projectile at a constant speed along x toward where the target was when SetTarget ran.
 * SetTarget also snaps the projectile to its fixed height, and it must run before Update because
 * the direction starts as zero.
 */
using UnityEngine;

public class ProjectileMover_StraightLine : ProjectileMover
{
	private Transform transform;
	private float speed;
	private Vector3 direction;
	private float height;

	public ProjectileMover_StraightLine(Transform transform,
	                                    float speed,
	                                    float height) {
		this.transform = transform;
		this.speed = speed;
		this.height = height;
	}

	private Vector3 velocity {
		get {
			return speed * direction;
		}
	}

	public void Update(float deltaTime) {
		transform.Translate (deltaTime * velocity, Space.World);
	}

	public void SetTarget(ProjectileTarget target) {
		Vector3 offset = target.Position - transform.position;
		offset.y = 0;
		offset.z = 0;
		Vector3 pos = transform.position;
		pos.y = height;
		transform.position = pos;
		//make sure projectile is not facing backwards so we don't wind up with billboard reversal.
		if (Vector3.Dot(Vector3.back, transform.forward) > 0) {
			transform.forward = Vector3.back;
		} else {
			transform.forward = Vector3.forward;
		}
		// With y and z zeroed, this is a unit step left or right. A target at the same x gives a
		// zero vector, and the projectile does not move.
		direction = offset.normalized;
	}
}
