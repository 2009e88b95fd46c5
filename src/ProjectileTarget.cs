using UnityEngine;

/// <summary>
/// Where a projectile flies to, and the object it strikes there, if any.
/// </summary>
public interface ProjectileTarget
{
	Vector3 Position { get; }
	/// <summary>
	/// Null when the target is only a point.
	/// </summary>
	GameObject AsGameObject { get; }
}
