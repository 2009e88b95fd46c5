using UnityEngine;

/// <summary>
/// Throws projectiles from one character: each starts at the thrower's position and rotation and
/// flies at once toward its target.
/// </summary>
public class ProjectileLauncher
{
	private ProjectileFactory m_Factory = new ProjectileFactory();
	private Transform m_Thrower;
	private AnalyticsAttributes.EnemyTypeHit.EnemyType m_ThrowerType;

	public ProjectileLauncher(Transform thrower, AnalyticsAttributes.EnemyTypeHit.EnemyType throwerType)
	{
		m_Thrower = thrower;
		m_ThrowerType = throwerType;
	}

	public Projectile Launch(ProjectileParameters parameters, ProjectileTarget target)
	{
		Projectile projectile = m_Factory.ConstructProjectile(parameters, m_Thrower, m_ThrowerType);
		projectile.LaunchTowards(target);
		return projectile;
	}
}
