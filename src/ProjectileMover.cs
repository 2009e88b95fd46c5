/// <summary>
/// Moves a projectile's transform each frame.
/// </summary>
public interface ProjectileMover
{
	void Update(float deltaTime);
	void SetTarget(ProjectileTarget target);
}
