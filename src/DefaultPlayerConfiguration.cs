/*
 * Stores a starting player setup as a Unity ScriptableObject asset: name, gear, weapon and stat
 * values, all held in plain serialised fields with no logic.
 */
using UnityEngine;

public class DefaultPlayerConfiguration : ScriptableObject
{
	public string PlayerName;
	
	public string Vest;
	public string Tattoo;
	public string Accessory;
	
	public string WeaponTag;
	public int WeaponLevel;
	public string WeaponPattern;
	public string[] WeaponAttachments;
	
	/// <summary>
	/// Nothing here checks these multipliers, and a new asset leaves them at 0 until they are set.
	/// </summary>
	public float DamageMultiplier;
	public float DamageTakenMultiplier;
	public float PunchPowerMultiplier;
	public float KickPowerMultiplier;
	public int VestShieldHealth;
	public int VestShieldDurability;
}
