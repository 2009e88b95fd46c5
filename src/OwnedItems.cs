/*
 * Runtime records of what a player owns: a gear item's tag, shield protection and charges, a
 * weapon attachment's tag, and one owned weapon level with its patterns, attachments, equipped
 * pattern and remaining uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class OwnedGearItem
{
	public string uniqueTag;

	public int shieldProtection;

	public int charges = -1;
}

public class OwnedWeaponAttachment
{
	private string myUniqueTag;

	public OwnedWeaponAttachment(string inUniqueTag)
	{
		this.myUniqueTag = inUniqueTag;
	}

	public string GetUniqueTag()
	{
		return this.myUniqueTag;
	}

	public bool IsEquipped()
	{
		return true;
	}

	public void SetEquipped()
	{
	}
}

public class OwnedWeaponLevel
{
	public CustomisationMgr.WeaponType weaponType;

	public int index;

	public List<string> ownedPatterns;

	public string equippedPatternTag;

	public List<OwnedWeaponAttachment> ownedAttachments;

	public int usesLeft;

	public OwnedWeaponLevel(string uniqueTag, int inIndex, int initialUses)
	{
		this.index = inIndex;
		this.ownedPatterns = new List<string>();
		this.equippedPatternTag = string.Empty;
		this.ownedAttachments = new List<OwnedWeaponAttachment>();
		this.usesLeft = initialUses;
		CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
		// Resolves the weapon through the scene's CustomisationMgr at construction, so that object
		// must exist; a tag matching no weapon leaves weaponType null.
		fromCustomisationCentral.FindWeaponType(uniqueTag, out this.weaponType);
	}
}
