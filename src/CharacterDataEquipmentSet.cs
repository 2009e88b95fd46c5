/*
 * Groups one character's weapon and gear state: owned weapons, the equipped weapon and per-weapon
 * cooldowns, plus owned and equipped clothing, accessories and tattoos.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterDataEquipmentSet
{
	public List<OwnedWeapon> ownedWeapons = new List<OwnedWeapon>();
	public EquippedWeapon equippedWeapon = new EquippedWeapon();
	public List<WeaponCooldown> weaponCooldowns = new List<WeaponCooldown>();
	
	public List<OwnedGearItem> ownedClothing = new List<OwnedGearItem>();
	public List<OwnedGearItem> ownedAccessories = new List<OwnedGearItem>();
	public List<OwnedTattooItem> ownedTattoos = new List<OwnedTattooItem>();
	
	/// <summary>
	/// Equipped entries hold only a unique tag and a body part, so they point at items by tag
	/// rather than holding the owned item objects.
	/// </summary>
	public List<EquippedThing> equippedClothing = new List<EquippedThing>();
	public List<EquippedThing> equippedAccessories = new List<EquippedThing>();
	public List<EquippedThing> equippedTattoos = new List<EquippedThing>();

	public bool isAuthoritative = true;
}
