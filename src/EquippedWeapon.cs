/*
 * Tracks the equipped weapon's tag, level and type; the cooldown is read from the type at the
 * current level. Clear leaves weaponCooldown untouched.
 */
using System;

public class EquippedWeapon
{
	public string weaponTag = string.Empty;
	public int level;
	
	public CustomisationMgr.WeaponType weaponType;
	
	public WeaponCooldown weaponCooldown;

	public void Clear()
	{
		weaponTag = string.Empty;
		level = 0;
		weaponType = null;
	}

	public TimeSpan GetCooldown()
	{
		TimeSpan cd = weaponType.GetCooldown(level);
		return cd;
	}
}
