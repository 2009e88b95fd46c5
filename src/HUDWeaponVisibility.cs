/*
 * Keeps the weapon button object active only while a weapon is equipped and no barricade flow is
 * running. Each late update enables its scale and sound feedback only while the weapon is usable
 * now: equipped, off cooldown, with ammo, allowed by CanEquippedWeaponBeUsed, and with no tutorial
 * active unless it is the weapon tutorial.
 */
using UnityEngine;

/// <summary>
/// Controls Weapon HUD visible
/// </summary>
[AddComponentMenu("HUD/Weapon/Visibility")]
public class HUDWeaponVisibility : MonoBehaviour
{
	private CustomisationPlayer m_CustomisationPlayer = null;
	/// <summary>
	/// Whether the button object should be active; Start sets it from the equipped weapon and a
	/// barricade flow clears it.
	/// </summary>
	private bool m_DesiredActiveFlag;
	private bool tutorialDesiredActiveFlag;
	
	private UIButtonScale buttonScale;
	private UIButtonSound buttonSound;
	
	void Start()
	{
		m_CustomisationPlayer = CustomisationPlayer.GetPersistentInstance();
		m_DesiredActiveFlag = m_CustomisationPlayer.HasEquippedWeapon();
		
		buttonScale = this.gameObject.GetComponent<UIButtonScale>();
		buttonSound = this.gameObject.GetComponent<UIButtonSound>();
		
		this.gameObject.SetActive(m_DesiredActiveFlag);
		
		BarricadeFlow.BarricadeFlowStarted += BarricadeActivate;
		BarricadeFlow.BarricadeFlowStopped += BarricadeDeactivate;
	}
	
	void OnDestroy()
	{
		BarricadeFlow.BarricadeFlowStarted -= BarricadeActivate;
		BarricadeFlow.BarricadeFlowStopped -= BarricadeDeactivate;
	}
	
	private void LateUpdate()
	{
		if(buttonScale != null && buttonSound != null)
		{
			// Tutorials block the weapon, except the weapon tutorial itself.
			tutorialDesiredActiveFlag = (!SingletonBehaviour<TutorialManager>.Instance.IsTutorialActiveNow) ? true : false;
			
			if(SingletonBehaviour<TutorialManager>.Instance.IsWeaponTutorialActiveNow)
			{
				tutorialDesiredActiveFlag = true;
			}
			
			if(m_DesiredActiveFlag && m_CustomisationPlayer.HasEquippedWeapon() && !m_CustomisationPlayer.IsEquippedWeaponOnCooldown &&
				m_CustomisationPlayer.HasEquippedWeaponAmmo() && m_CustomisationPlayer.CanEquippedWeaponBeUsed() && tutorialDesiredActiveFlag)
			{
				buttonScale.enabled = true;
				buttonSound.enabled = true;
			}
			else
			{
				buttonScale.enabled = false;
				buttonSound.enabled = false;
			}
		}
		
		if(SingletonBehaviour<TutorialManager>.Instance != null)
		{
			if(!tutorialDesiredActiveFlag)
			{
				this.gameObject.SetActive(false);
			}
		}

		this.gameObject.SetActive(m_DesiredActiveFlag);
	}
	
	/// <summary>
	/// Applies the same conditions as the feedback check in LateUpdate without needing the button
	/// components, and is false before Start caches the player.
	/// </summary>
	public bool reference_CanWeaponBeUsed
	{
		get
		{
			if (m_CustomisationPlayer == null) return false;
			
			if (m_DesiredActiveFlag &&
				m_CustomisationPlayer.HasEquippedWeapon() &&
				!m_CustomisationPlayer.IsEquippedWeaponOnCooldown &&
				m_CustomisationPlayer.HasEquippedWeaponAmmo() && 
				m_CustomisationPlayer.CanEquippedWeaponBeUsed() &&
				tutorialDesiredActiveFlag)
			{
				return true;
			}
			
			return false;
		}
	}
	
	private void BarricadeActivate()
	{
		// The button hides at the next late update.
		m_DesiredActiveFlag = false;
	}

	private void BarricadeDeactivate()
	{
		// Reactivated at once, because LateUpdate does not run while the object is inactive.
		m_DesiredActiveFlag = m_CustomisationPlayer.HasEquippedWeapon();
		this.gameObject.SetActive(m_DesiredActiveFlag);
	}	
} // HUDWeaponVisibility
