/*
 * Shows the equipped weapon's remaining cooldown as whole seconds on this object's UILabel,
 * refreshing about once a second of real time and playing countdown and end sounds. The label is
 * hidden when no weapon is equipped or the weapon is off cooldown.
 */
using UnityEngine;

/// <summary>
/// Cooldown Left Label for Weapon
/// </summary>
[AddComponentMenu("HUD/Weapon/Cooldown left label")]
public class HUDWeaponCooldownLeft : MonoBehaviour
{
	public AudioClip[] weaponCountdownSounds;
	public AudioClip weaponCooldownEndedSound;
	
	private UILabel m_Label = null;
	private CustomisationPlayer m_CustomisationPlayer = null;
	private bool cooldownStarted;
	
	private void Update()
	{
		// Real time keeps the one-second tick running even when Time.timeScale changes.
		if(Time.realtimeSinceStartup - lastUpdateCalled >= 1f)
		{
			UpdateCooldown();
			lastUpdateCalled = Time.realtimeSinceStartup;
		}
		
	}

	private void UpdateCooldown()
	{		
		if (m_CustomisationPlayer.HasEquippedWeapon() && m_CustomisationPlayer.IsEquippedWeaponOnCooldown)
		{	
			float cooldownLeft = m_CustomisationPlayer.EquippedWeaponCooldownLeft;
			m_Label.text = Mathf.CeilToInt(cooldownLeft).ToString();
			m_Label.enabled = true;
			cooldownStarted = true;
			
			int secondsLeft = Mathf.CeilToInt(cooldownLeft);
			
			if(secondsLeft <= weaponCountdownSounds.Length && secondsLeft > 0)
			{
				// Clips are indexed from the end, so with three clips 3 seconds left plays clip 0
				// and 1 second left plays clip 2.
				NGUITools.PlaySound(weaponCountdownSounds[weaponCountdownSounds.Length - secondsLeft]);
			}
		}
		else
		{
			m_Label.enabled = false;
			if(cooldownStarted)
			{
				NGUITools.PlaySound(weaponCooldownEndedSound);
				cooldownStarted = false;
			}
		}
	}
	
	private float lastUpdateCalled;
	
	// Use this for initialization
	private void Start()
	{
		m_Label = GetComponent<UILabel>();
		m_Label.enabled = false;
		m_CustomisationPlayer = CustomisationPlayer.GetPersistentInstance();		
		lastUpdateCalled = Time.realtimeSinceStartup;
	}	
} // HUDWeaponCooldownLeft
