/// <summary>
/// Events in a pickup's lifetime: reset, attack launched, damage received, and death.
/// </summary>
public enum PickupLifetimeEvent
{
	Reset,
	AttackLaunched,
	DamageReceived,
	Died,
}
