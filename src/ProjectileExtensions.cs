/*
 * Treats a GameObject as a projectile when it is non-null and has a ProjectileBridge.
 */
using UnityEngine;

public static class ProjectileExtensions {
	public static bool IsProjectile(this GameObject gameObject)
    {
		return gameObject != null && gameObject.GetComponent<ProjectileBridge>() != null;
	}
}
