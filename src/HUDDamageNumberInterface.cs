/// <summary>
/// A HUD element that shows an amount of damage.
/// </summary>
public interface HUDDamageNumberInterface
{
	void SetDamage(float damage);
}
