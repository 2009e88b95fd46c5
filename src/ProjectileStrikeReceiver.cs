/// <summary>
/// How a projectile answers a strike that lands on it.
/// </summary>
public interface ProjectileStrikeReceiver
{
	void ReceiveStrike(CombatContact contact);
	bool WillImpact(CombatContact contact);
}
