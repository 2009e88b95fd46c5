/// <summary>
/// The player's loadout and multipliers for a level, filled from the profile before the player is
/// initialized.
/// </summary>
public class PlayerInitializationData
{
	public string EquippedWeaponTag;
	public string EquippedWeaponName;
	public int EquippedWeaponCount;
	public int EquippedWeaponLevel;

	public float DamageMultiplier = 1.0f;
	public float DamageTakenMultiplier = 1.0f;
	public float PunchPowerMultiplier = 1.0f;
	public float KickPowerMultiplier = 1.0f;

	/// <summary>
	/// Hits the vest absorbs in a level; 0 means no vest.
	/// </summary>
	public int VestShieldHealth;

	/// <summary>
	/// Levels the vest has left.
	/// </summary>
	public int VestShieldDurability;

	public int ExtraTimeModifier;
}
