/// <summary>
/// Marks the assets from which ProjectileFactory builds a ProjectileStrikeReceiver.
/// </summary>
public interface ProjectileStrikeReceiverParameters
{
}
