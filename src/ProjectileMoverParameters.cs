/// <summary>
/// Marks the assets from which ProjectileFactory builds a ProjectileMover.
/// </summary>
public interface ProjectileMoverParameters
{
}
