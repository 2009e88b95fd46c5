/*
 * Draws the selected weapon's stats (target, damage, cooldown and max clip) in the customisation
 * screen, next to the change the current attachment would make to each one. Start gets the
 * mediator and registers with it. Update asks the mediator every frame, but it only redraws when
 * the options-active status changes or when forceRefresh is set. OnWeaponAttachmentInfoChange and
 * OnEnable set forceRefresh to ask for a redraw.
 */
using UnityEngine;

public class FrontendWeaponsCustomisationInformationPanel : MonoBehaviour 
{
	///////////////////////////////////////////////////////////////////////////////
	// Member Fields
	///////////////////////////////////////////////////////////////////////////////
	FrontendWeaponsMediator myMediator = null;
	
	Transform statsPanelTrans = null;
	
	/// <summary>
	/// Holds the last status that was drawn. It starts at the enum default, and because
	/// forceRefresh starts true, the first Update draws anyway.
	/// </summary>
	FrontendWeaponsMediator.OptionsActive activeStatus;
	
	bool forceRefresh = true;
	
	///////////////////////////////////////////////////////////////////////////////
	// Member Functions
	///////////////////////////////////////////////////////////////////////////////
	//--------------------------------------------------------
	public void OnWeaponAttachmentInfoChange()
	{
		forceRefresh = true;
	}
	
	//--------------------------------------------------------
	void Start ()
	{
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		myMediator.Register(this);
		// Update uses statsPanelTrans.gameObject without a null check, so a child named "Stats" is
		// required.
		statsPanelTrans = transform.FindChild("Stats");
	}
	
	//--------------------------------------------------------
	void Update ()
	{
		FrontendWeaponsMediator.OptionsActive opAct = myMediator.GetOptionsActiveStatus();
		
		if (opAct != activeStatus ||
			forceRefresh)
		{
			activeStatus = opAct;
			forceRefresh = false;
			
			// The stats panel is only visible while Attachments is active, but the labels below
			// are still updated while it is hidden, so they are current when it shows again.
			NGUITools.SetActiveSelf(statsPanelTrans.gameObject, (activeStatus == FrontendWeaponsMediator.OptionsActive.Attachments));
			
			CustomisationMgr.WeaponStats baseStats = myMediator.GetCurrentSelectedWeaponStats();
			CustomisationMgr.WeaponStats modifyStats = null;
			// modifyStats can stay null, and each call below then passes 0 as the modifier.
			bool attachmentModifies = myMediator.DoesWeaponAttachmentModifyBaseStats(out modifyStats);
			
			Transform targetBar = FindChildAlways(statsPanelTrans, "1_TargetBar");
			if (targetBar != null)
			{
				FrontendUtils.SetLabel(targetBar, "Label_TARGET_AMOUNT", baseStats.tagCount.ToString());
				SetTheModifierLabel(targetBar, "Label_TARGET_MODIFIER", attachmentModifies, (modifyStats == null) ? 0 : modifyStats.tagCount, Color.green, Color.red);
			}
			
			Transform damageBar = FindChildAlways(statsPanelTrans, "2_DamageBar");
			if (damageBar != null)
			{
				FrontendUtils.SetLabel(damageBar, "Label_DAMAGE_AMOUNT", baseStats.firePower.ToString());
				SetTheModifierLabel(damageBar, "Label_DAMAGE_MODIFIER", attachmentModifies, (modifyStats == null) ? 0 : modifyStats.firePower, Color.green, Color.red);
			}
			
			Transform cooldownTrans = FindChildAlways(statsPanelTrans, "3_Cooldown");
			
			if (cooldownTrans != null)
			{
				FrontendUtils.SetLabel(cooldownTrans, "Label_COOLDOWN_AMOUNT", baseStats.cooldownSeconds.ToString());
				// The colours are swapped here because a longer cooldown is worse. For example, a
				// modifier of +2 shows "+2" in red and -1 shows "-1" in green.
				SetTheModifierLabel(cooldownTrans, "Label_COOLDOWN_MODIFIER", attachmentModifies, (modifyStats == null) ? 0 : modifyStats.cooldownSeconds, Color.red, Color.green);
			}
			
			Transform maxClipTrans = FindChildAlways(statsPanelTrans, "4_MaxAmmoClipBar");
			if (maxClipTrans != null)
			{
				// The shown amount is the base clip plus the persistent player's ammo pool
				// modifier, so maxClip 10 with modifier 5 shows "15". The modifier label still
				// uses only the attachment's maxClip.
				int actualStartingAmmo = baseStats.maxClip;
				actualStartingAmmo += CustomisationPlayer.GetPersistentInstance().GetAmmoPoolModifier();
				FrontendUtils.SetLabel(maxClipTrans, "Label_MAXCLIP_AMOUNT", actualStartingAmmo.ToString());
				SetTheModifierLabel(maxClipTrans, "Label_MAXCLIP_MODIFIER", attachmentModifies, (modifyStats == null) ? 0 : modifyStats.maxClip, Color.green, Color.red);
			}
		}
	}
	
	//--------------------------------------------------------
	void OnEnable ()
	{
		forceRefresh = true;
	}
	
	//--------------------------------------------------------
	Transform FindChildAlways(Transform parentTrans, string childName)
	{
		Transform ret = parentTrans.FindChild(childName);
		if (ret == null)
		{
		}
		return ret;
	}
	
	/// <summary>
	/// Writes the modifier label. When needsModify is false, it clears the label without passing a
	/// colour. Otherwise a value above zero gets a "+" prefix and positiveColour, zero gives an
	/// empty string in black, and a value below zero keeps its own minus sign with negativeColour.
	/// For example, 4 becomes "+4" and -3 becomes "-3".
	/// </summary>
	void SetTheModifierLabel(Transform parentTrans, string labelName, bool needsModify, int modifyValue, Color positiveColour, Color negativeColour)
	{
		if (needsModify)
		{
			// we need to modify it
			string newValAsString;
			Color newColour;
			if (modifyValue > 0)
			{
				// add it on the front
				newValAsString = "+" + modifyValue + "";
				newColour = positiveColour;
			}
			else if (modifyValue == 0)
			{
				// don't put anything on
				newValAsString = string.Empty;
				newColour = Color.black;
			}
			else
			{
				// it will be negative
				newValAsString = modifyValue + "";
				newColour = negativeColour;
			}
			
			FrontendUtils.SetLabel(parentTrans, labelName, newValAsString, newColour);
		}
		else
		{
			FrontendUtils.SetLabel(parentTrans, labelName, string.Empty);
		}
	}
}
