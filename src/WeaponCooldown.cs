/// <summary>
/// Cooldown entry for one weapon. Equals(WeaponCooldown) compares the tag only, while the string
/// overload compares both tag and level.
/// </summary>
public class WeaponCooldown
{
	public string weaponTag;
	public int level;
	public float cooldownRemaining;
	
	public bool Equals(WeaponCooldown wc)
	{
		return (weaponTag == wc.weaponTag);
	}
	
	public bool Equals(string weaponTag, int level)
	{
		return (this.weaponTag == weaponTag && this.level == level);
	}
}
