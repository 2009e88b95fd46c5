using UnityEngine;

/// <summary>
/// Ammo Bar for Weapon
/// </summary>
[AddComponentMenu("HUD/Weapon/Ammo bar")]
public class HUDWeaponAmmoBar : MonoBehaviour
{
	/// <summary>
	/// Ammo count when bar is full
	/// </summary>
	public int AmmoWhenFull = 10;
	
	/// <summary>
	/// Fills the sprite by equipped ammo over AmmoWhenFull, polled once a second.
	/// </summary>
	private UISprite m_Bar = null;
	private CustomisationPlayer m_CustomisationPlayer = null;
	
	private void UpdateAmmo()
	{
		int ammo = m_CustomisationPlayer.GetEquippedWeaponAmmo();
		// Clamped to 0..1, so ammo above AmmoWhenFull still shows a full bar; for example 15 of 10
		// gives 1.
		m_Bar.fillAmount = Mathf.Clamp01((float)ammo / (float)AmmoWhenFull);
	}
	
	// Use this for initialization
	private void Start()
	{
		m_Bar = GetComponent<UISprite>();
		m_CustomisationPlayer = CustomisationPlayer.GetPersistentInstance();
		// Called once immediately so the bar is correct before the first repeat a second later.
		UpdateAmmo();
		InvokeRepeating("UpdateAmmo", 1.0f, 1.0f);
	}	
} // HUDWeaponAmmoBar
