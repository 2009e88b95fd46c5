using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The classes that drive customisation, every instance handles a slot, be that upgrades, weapons, or gear.
/// </summary>

/// <summary>
/// The owner of all player customisation, a custom monobehaviour set that stays around ingame and outgame
/// </summary>
public partial class CustomisationPlayer : MonoBehaviour
{
	#region Enums
	/// <summary>
	/// Whether the player has been asked to rate the app.
	/// </summary>
	public enum RateMyAppStatus {
		NeverAsked,
		RemindLater,
		HasReviewed
	};

	/// <summary>
	/// What multipliers can influence.
	/// </summary>
	public enum MultiplierToWhat {
		AttackPower,
		Defence,
		XP,
		Cash,
		TattooCash,
		ComboScore,
		Health,
		Durability,
		StarRequirement,
		PunchPower,
		KickPower,
		CashBagDropRate,
		CashBagContents,
		VendingPrices,
		ThugPower,
	};

	/// <summary>
	/// What modifiers can influence.
	/// </summary>
	public enum ModifierToWhat {
		ExtraLevelTime,
		WeaponTargetCount,
		Multiplier,
		RevivePrice,
		EndlessStart,
		Cash,
		AmmoPool,
		WeaponReload,
	};
	#endregion

	#region interface IUpgrade
	/// <summary>
	/// Common interface for all in-game upgrades.
	/// </summary>
	public interface IUpgrade {
		/// <summary>
		/// Doesn't take into account the level of the upgrade merely if the upgrades are the same basic type.
		/// </summary>
		bool IsTheSameAs(IUpgrade rhs);
	
		/// <summary>
		/// Checks if the upgrades are exactly the same type and if this is actually an upgrade.
		/// </summary>
		bool IsUpgradeTo(IUpgrade rhs);
	
		/// <summary>
		/// Name of the HUD icon.
		/// </summary>
		string GetHudIconName();
	
		/// <summary>
		/// Get the current object as a formatted string.
		/// </summary>
		string GetSaveStr();
	
		/// <summary>
		/// Get the current object as a formatted string in the old style format.
		/// </summary>
		string GetOldStyleSaveStr();
	
		/// <summary>
		/// Load the upgrade providing the save format string.
		/// The reason this isn't a constructor, is because the save string can change and thus parsing
		/// is done outside of this class    
		/// *NB* I recommend that you don't change any upgrades. Instead create
		/// another one :)
		/// </summary>
		void Load(string[] saveData);
	
		/// <summary>
		/// Whether this buff is displayed on the buff view
		/// </summary>
		bool IsDisplayedOnBuffView();
	
		/// <summary>
		/// Whether this buff is or isn't saved
		/// </summary>
		bool IsSaved();
	
		/// <summary>
		/// Tag of the upgrade as given in the CustomisationCustomisationCentral list
		/// </summary>
		string GetUniqueTag();
	};
	#endregion
	
	#region abstract UpgradeBase
	/// <summary>
	/// An abstract class that declares enums used by the upgrades.
	/// </summary>
	public abstract partial class UpgradeBase {
		/// <summary>
		/// Be aware that this doesn't work for all upgrades and will need changing if it can 
		/// Parses the save string without the upgrade name prefix e.g. "Multiplier" must be removed.
		/// Then it translates the uid into a proper string that can be used in the game in terms of the money used to buy it
		/// and the icon that's used.
		/// </summary>
		public static IUpgrade ParseUpgradeWithUID(string saveStr) {
	
			// Split never returns an empty array, so this guard never fires; an empty saveStr
			// still gives one element, an empty tag, which the lookup below fails to match.
			string[] fields = saveStr.Split('^');
			if(fields.Length < 1) {
				return null;
			}
	
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
	
			CustomisationMgr.ConsumableType toBeFoundConsumableType;
			CustomisationMgr.ConsumableGroup toBeFoundGroup;
			// The first field is taken as the shop item's unique tag, so this path only accepts
			// the new single-tag format, not the "Multiplier^..." old style.
			if(custMgr.FindConsumableTypeAndGroup(fields[0], out toBeFoundConsumableType, out toBeFoundGroup))
			{
				// The group's effect picks the upgrade kind and the consumable type supplies its
				// value, so two tags sharing an effect yield upgrades that differ only in value.
				return custPlayer.Translate(toBeFoundGroup.effect, toBeFoundConsumableType);
			}
	
			return null;
		}
	
		/// <summary>
		/// Different modes. Both = both tower and endless, Tower = only in tower, Endless = only in endless
		/// </summary>
		public enum Mode {
			Both,
			Tower,
			Endless,
		}
	}
	#endregion
	
	#region PlayerUpgradeBase
	/// <summary>
	/// An abstract class that derives from UpgradeBase to cleanly seperate away any code that is different from the time based upgrades.
	/// </summary>
	public abstract class BaseUpgrade : UpgradeBase, IUpgrade {
		#region IUpgrade Members
	
		public abstract bool IsTheSameAs(IUpgrade rhs);
		public abstract bool IsUpgradeTo(IUpgrade rhs);
		public abstract string GetHudIconName();
		public abstract string GetSaveStr();
		public abstract string GetOldStyleSaveStr();
	
		/// <summary>
		/// Loads a player upgrade from its save data.
		/// </summary>
		public abstract void Load(string[] saveData);
	
		public abstract bool IsDisplayedOnBuffView();
	
		public abstract bool IsSaved();
	
		public abstract string GetUniqueTag();
	
		#endregion
	}
	#endregion
	
	#region MultiplierUpgrade
	/// <summary>
	/// Upgrade that has a multiplier value such as attack, defense, xp, cash.
	/// </summary>
	public class MultiplierUpgrade : BaseUpgrade
	{
		/// <summary>
		/// What this multiplier applies to.
		/// </summary>
		public MultiplierToWhat	toWhat;
	
		/// <summary>
		/// Amount by which we change.
		/// </summary>
		public float	multiplier = 1.0f;
	
		#region IUpgrade Members
	
		public override bool IsTheSameAs(IUpgrade rhs) {
			if(rhs == null) return false;
	
			MultiplierUpgrade conversion = rhs as MultiplierUpgrade;
			if(conversion != null)
				return this.toWhat == conversion.toWhat && this.multiplier == conversion.multiplier;
			else
				return false;
		}
	
		public override bool IsUpgradeTo(IUpgrade rhs) {
			if(rhs == null) return false;
	
			MultiplierUpgrade conversion = rhs as MultiplierUpgrade;
			if(conversion != null)
				return this.toWhat == conversion.toWhat && this.multiplier > conversion.multiplier;
			else
				return false;
		}
	
		public override string GetHudIconName() { return this.hudIconName; }
	
		//
		// Save string
		//
	
		// new version of unique saved format
		public override string GetSaveStr() {
			return uniqueID;
		}
	
		// download uses this (2 tier lookup) in case string too long to parse old style
		public override string GetOldStyleSaveStr() {
			// Fields are "Multiplier", target, value, icon, endless flag, in the order Load reads
			// them back at indices 1 to 4.
			return "Multiplier^"
				+ toWhat.ToString()												+ "^"
				+ multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture)	+ "^"
				+ hudIconName													+ "^"
				+ IsEndlessOnly
				;
		}
	
		public override void Load( string[] saveData ) {
			//Reverted back to ^ as the correct delimiter as # won't be allowed for swrve compatibility (problems exporting metrics)
			try{
				// An unrecognised target leaves toWhat at its previous value, AttackPower on a new
				// object, rather than failing the whole load.
				this.toWhat		= (MultiplierToWhat) Enum.Parse( typeof(MultiplierToWhat)	, saveData[1], true );
			}catch(ArgumentException){
				//Attempts to find MultiplierToWhat "12" - could be endless save - 
				//discarded if not identified for multiplier
			}
			// A non-number here, or fewer than four fields, throws out of Load; only the enum
			// parse is guarded.
			this.multiplier	= float.Parse( saveData[2], System.Globalization.CultureInfo.InvariantCulture );
			this.hudIconName = saveData[3];
			// Older saves have only four fields, so the endless flag keeps its default when the
			// fifth is absent.
			if(saveData.Length >= 5) {
				IsEndlessOnly = bool.Parse(saveData[4]);
			}
	
			// translate into unique id
			uniqueID = Translate();
		}
	
		////
		// translate this to its unique string based on effect and multiplier
		private string Translate() {
			CustomisationPlayer cp = CustomisationPlayer.GetPersistentInstance();
			CustomisationMgr.ConsumedEffect translatedFromEffect = cp.TranslateGroupFromEffect(this);
	
			List<CustomisationMgr.ConsumableGroup> consumableGroups = CustomisationMgr.GetFromCustomisationCentral().allConsumableGroups;
	
			// Returns the first tag whose value and group effect both match, so two shop items
			// with equal value and effect cannot be told apart on load.
			foreach(CustomisationMgr.ConsumableGroup group in consumableGroups) {
				foreach(CustomisationMgr.ConsumableType type in group.consumables) {
					// Exact float comparison: the saved value must equal the shop data's value bit
					// for bit after parsing.
					if(type.multiplierValue == multiplier) {
						if(translatedFromEffect == group.effect) {
							return type.uniqueTag;
						}
					}
				}
			}
			// An empty tag makes GetSaveStr write nothing useful, so such a boost cannot be
			// reloaded by tag.
			return string.Empty; // shouldn't happen, doesn't mean it's erroneous, just that
								 // the buff has been removed from the data
		}
	
		public override bool IsDisplayedOnBuffView() { return true; }
	
		public override bool IsSaved() { return true; }
	
		public override string GetUniqueTag() { return uniqueID; }
		#endregion
	}
	#endregion
	
	#region ModifierUpgrade
	/// <summary>
	/// Upgrade that has a modifier value such as extra level time, extra weapon targets, etc.
	/// </summary>
	public class ModifierUpgrade : BaseUpgrade
	{	/// <summary>
		/// What this modifier applies to.
		/// </summary>
		public ModifierToWhat	toWhat;
	
		/// <summary>
		/// Amount by which we change, it is an integer as modifiers stand for literal meaning, e.g. 9 weapon targets.
		/// </summary>
		public int	modifier = 1;
	
		#region IUpgrade Members
	
		public override bool IsTheSameAs(IUpgrade rhs) {
			if(rhs == null) return false;
	
			ModifierUpgrade conversion = rhs as ModifierUpgrade;
			if(conversion != null)
				return this.toWhat == conversion.toWhat && this.modifier == conversion.modifier;
			else
				return false;
		}
	
		public override bool IsUpgradeTo(IUpgrade rhs) {
			if(rhs == null) return false;
	
			ModifierUpgrade conversion = rhs as ModifierUpgrade;
			if(conversion != null)
				return this.toWhat == conversion.toWhat && this.modifier > conversion.modifier;
			else
				return false;
		}
	
		public override string GetHudIconName() { return this.hudIconName; }
	
		//
		// Save string
		//
	
		// new version of unique saved format
		public override string GetSaveStr() {
			return uniqueID;
		}
	
		// download uses this (2 tier lookup) in case string too long to parse old style
		public override string GetOldStyleSaveStr() {
			// Same field order as the multiplier format; the value is an int, so no culture is
			// needed.
			return "Modifier^"
				+ toWhat.ToString() + "^"
				+ modifier.ToString() + "^"
				+ hudIconName + "^"
				+ IsEndlessOnly
				;
		}
	
		public override void Load( string[] saveData ) {
			//Reverted back to ^ as the correct delimiter as # won't be allowed for swrve compatibility (problems exporting metrics)
			try{
				this.toWhat		= (ModifierToWhat)Enum.Parse( typeof(ModifierToWhat)	, saveData[1], true );
			}catch(ArgumentException){
				//Attempts to find ModifierToWhat "1.5" - could be endless save - 
				//discarded if not identified for modifier
			}
			// Unlike the enum parse, a non-integer here, such as "1.5" from a multiplier save,
			// throws out of Load.
			this.modifier	= int.Parse( saveData[2] );
			this.hudIconName = saveData[3];
			if(saveData.Length >= 5) {
				IsEndlessOnly = bool.Parse(saveData[4]);
			}
	
			// translate into unique id
			uniqueID = Translate();
		}
	
		////
		// translate this to its unique string based on effect and modifier
		private string Translate() {
			CustomisationPlayer cp = CustomisationPlayer.GetPersistentInstance();
			CustomisationMgr.ConsumedEffect translatedFromEffect = cp.TranslateGroupFromEffect(this);
	
			List<CustomisationMgr.ConsumableGroup> consumableGroups = CustomisationMgr.GetFromCustomisationCentral().allConsumableGroups;
	
			foreach(CustomisationMgr.ConsumableGroup group in consumableGroups) {
				foreach(CustomisationMgr.ConsumableType type in group.consumables) {
					// Integer match, so a modifier of 9 only maps to a shop item whose
					// modifierValue is exactly 9.
					if(type.modifierValue == modifier) {
						if(translatedFromEffect == group.effect) {
							return type.uniqueTag;
						}
					}
				}
			}
			return string.Empty; // shouldn't happen, doesn't mean it's erroneous, just that
								 // the buff has been removed from the data
		}
	
		public override bool IsDisplayedOnBuffView() {
			//don't display upgrade for endless start as the red flash is already showing from upgrade screen
			switch(toWhat) {
			// EndlessStart is hidden from the buff view; every other modifier is shown.
			case ModifierToWhat.EndlessStart:
				{
					return false;
				}
			}
			return true;
		}
	
		public override bool IsSaved() { return true; }
	
		public override string GetUniqueTag() { return uniqueID; }
		#endregion
	}
	#endregion
	
	#region OneGigBugFix
	/// <summary>
	/// Left here to support backwards compatibility to 1.004
	/// </summary>
	private class TriggerableUpgrade : BaseUpgrade {
		public BaseUpgrade	upgradeToTrigger;
	
		public float		minuteTimeout;
	
		#region IUpgrade Members
	
		public override bool IsTheSameAs(IUpgrade rhs) {
			if(rhs == null) return false;
	
			TriggerableUpgrade conversion = rhs as TriggerableUpgrade;
			if(conversion != null)
				return this.upgradeToTrigger.IsTheSameAs(conversion.upgradeToTrigger);
			else
				return false;
		}
	
		public override bool IsUpgradeTo(IUpgrade rhs) {
			return false;
		}
	
		public override string GetHudIconName() { return this.hudIconName; }
	
		public override string GetSaveStr() { return uniqueID; }
	
		public override string GetOldStyleSaveStr() { return string.Empty; }
	
		public override void Load( string[] saveData ) { }
	
		private string Translate() { return string.Empty; }
	
		public override bool IsDisplayedOnBuffView() { return false; }
	
		public override bool IsSaved() { return true; }
	
		public override string GetUniqueTag() { return uniqueID; }
		#endregion
	
	}
	#endregion
	
	#region WeaponReloadAndIcon
	/// <summary>
	/// Left here to support backwards compatibility to 1.004
	/// </summary>
	private class WeaponCooldownUpgrade : BaseUpgrade
	{
		public string	weaponName;
		public int		timeReduction;
	
		#region IUpgrade Members
	
		public override bool IsTheSameAs(IUpgrade rhs) {
			if(rhs == null) return false;
	
			WeaponCooldownUpgrade conversion = rhs as WeaponCooldownUpgrade;
			if(conversion != null)
				return this.timeReduction == conversion.timeReduction && this.weaponName == conversion.weaponName;
			else
				return false;
		}
	
		public override bool IsUpgradeTo(IUpgrade rhs) {
			return false;
		}
	
		public override string GetHudIconName() { return this.hudIconName; }
	
		public override string GetSaveStr() { 
			return "WeaponCooldown^" + this.weaponName + "^"
				+ this.timeReduction.ToString() + "^"
				+ this.hudIconName; }
	
		public override string GetOldStyleSaveStr() { return GetSaveStr(); }
	
		public override void Load( string[] saveData ) { 
			this.weaponName		= saveData[1];
			this.timeReduction	= int.Parse(saveData[2]);
			this.hudIconName = saveData[3];
		}
	
		public override bool IsDisplayedOnBuffView() { return true; }
	
		public override bool IsSaved() { return true; }
	
		public override string GetUniqueTag() { return uniqueID; }
		#endregion
	}
	#endregion
	
	#region AmmoBox
	/// <summary>
	/// Left here to support backwards compatibility to 1.004
	/// </summary>
	private class AmmoBox : BaseUpgrade {
		public string	weaponName = string.Empty;
	
		#region IUpgrade Members
	
		public override bool IsTheSameAs( IUpgrade rhs ) {
			if(rhs == null) return false;
	
			AmmoBox conversion = rhs as AmmoBox;
			if(conversion != null)
				return conversion.weaponName == this.weaponName;
			else
				return false;
		}
	
		public override bool IsUpgradeTo( IUpgrade rhs ) {
			return false;
		}
	
		public override string GetHudIconName() { return this.hudIconName; }
	
		public override string GetSaveStr() { 
			return "AmmoBox^" + this.weaponName + "^"
				+ this.hudIconName; 
		}
	
		public override string GetOldStyleSaveStr() { return GetSaveStr(); }
	
		public override void Load( string[] saveData ) { 
			this.weaponName = saveData[1];
			this.hudIconName = saveData[2];
		}
	
		public override bool IsDisplayedOnBuffView() { return false; }
	
		/// <summary>
		/// Not saved and with an empty tag, so this kind never survives a save round trip.
		/// </summary>
		public override bool IsSaved() { return false; }
	
		public override string GetUniqueTag() { return string.Empty; }
		#endregion
	}
	#endregion
	
	#region BuffIcon
	/// <summary>
	/// Left here to support backwards compatibility to 1.004
	/// </summary>
	private class HealthUpgrade : BaseUpgrade
	{
		public int			healthPoints;
	
		#region IUpgrade Members
	
		public override bool IsTheSameAs(IUpgrade rhs) {
			if(rhs == null) return false;
	
			HealthUpgrade conversion = rhs as HealthUpgrade;
			if(conversion != null)
				return this.healthPoints == conversion.healthPoints;
			else
				return false;
		}
	
		public override bool IsUpgradeTo(IUpgrade rhs) {
			return false;
		}
	
		public override string GetHudIconName() { return this.hudIconName; }
	
		public override string GetSaveStr() { 
			return "Health^" + this.healthPoints.ToString() + "^"
				+ this.hudIconName; }
	
		public override string GetOldStyleSaveStr() { return GetSaveStr(); }
	
		public override void Load( string[] saveData ) { 
			this.healthPoints = int.Parse(saveData[1]);
			this.hudIconName = saveData[2];
		}
	
		public override bool IsDisplayedOnBuffView() { return false; }
	
		public override bool IsSaved() { return false; }
	
		public override string GetUniqueTag() { return string.Empty; }
		#endregion
	}
	#endregion
	
	#region ShieldRefillUpgrade
	/// <summary>
	/// Left here to support backwards compatibility to 1.004
	/// </summary>
	private class ShieldRefillUpgrade : BaseUpgrade
	{
		public int amount;
	
		#region IUpgrade Members
	
		public override bool IsTheSameAs(IUpgrade rhs) {
			if(rhs == null) return false;
	
			ShieldRefillUpgrade conversion = rhs as ShieldRefillUpgrade;
			if(conversion != null)
				return this.amount == conversion.amount;
			else
				return false;
		}
	
		public override bool IsUpgradeTo(IUpgrade rhs) {
			return false;
		}
	
		public override string GetHudIconName() { return this.hudIconName; }
	
		public override string GetSaveStr() { 
			return "ShieldRefill^" + this.amount.ToString() + "^"
				+ this.hudIconName; }
	
		public override string GetOldStyleSaveStr() { return GetSaveStr(); }
	
		public override void Load( string[] saveData ) { 
			this.amount				= int.Parse(saveData[1]);
			this.hudIconName = saveData[2];
		}
	
		public override bool IsDisplayedOnBuffView() { return false; }
	
		public override bool IsSaved() { return false; }
	
		public override string GetUniqueTag() { return string.Empty; }
		#endregion
	}
	#endregion
	
	#region StaminaUpgrade
	/// <summary>
	/// Left here to support backwards compatibility to 1.004
	/// </summary>
	private class StaminaUpgrade : BaseUpgrade
	{
		public int			staminaPoints;
	
		#region IUpgrade Members
	
		public override bool IsTheSameAs(IUpgrade rhs) {
			if(rhs == null) return false;
	
			StaminaUpgrade conversion = rhs as StaminaUpgrade;
			if(conversion != null)
				return this.staminaPoints == conversion.staminaPoints;
			else
				return false;
		}
	
		public override bool IsUpgradeTo(IUpgrade rhs) {
			return false;
		}
	
		public override string GetHudIconName() { return this.hudIconName; }
	
		public override string GetSaveStr() { 
			return "Stamina^" + this.staminaPoints.ToString() + "^"
				+ this.hudIconName; }
	
		public override string GetOldStyleSaveStr() { return GetSaveStr(); }
	
		public override void Load( string[] saveData ) { 
			this.staminaPoints	= int.Parse(saveData[1]);
			this.hudIconName = saveData[2];
		}
	
		public override bool IsDisplayedOnBuffView() { return false; }
	
		public override bool IsSaved() { return false; }
	
		public override string GetUniqueTag() { return string.Empty; }
		#endregion
	}
	#endregion
	
	#region WeaponChange
	/// <summary>
	/// Left here to support backwards compatibility to 1.004
	/// </summary>
	private class WeaponChangeUpgrade : BaseUpgrade
	{
		#region IUpgrade Members
	
		public override bool IsTheSameAs(IUpgrade rhs) {
			if(rhs == null) return false;
	
			WeaponChangeUpgrade conversion = rhs as WeaponChangeUpgrade;
			if(conversion != null)
				return true;
			else
				return false;
		}
	
		public override bool IsUpgradeTo(IUpgrade rhs) {
			return false;
		}
	
		public override string GetHudIconName() { return this.hudIconName; }
	
		public override string GetSaveStr() { 
			return "WeaponChange^" + this.hudIconName; }
	
		public override string GetOldStyleSaveStr() { return GetSaveStr(); }
	public override void Load( string[] saveData ) { 
			this.hudIconName = saveData[1];
		}
	
		public override bool IsDisplayedOnBuffView() { return false; }
	
		public override bool IsSaved() { return false; }
	
		public override string GetUniqueTag() { return string.Empty; }
		#endregion
	}
	#endregion
	
	#region UpgradeCollection
	public class Upgrade
	{
		#region methods
		public Upgrade() {}
		#endregion
	
		#region members
		/// <summary>
		/// Two possibility here, an upgrade that is used one time per floor or one that remains until use
		/// and one which has a limit on the number of times it can be used
		/// </summary>
		public BaseUpgrade	upgrade;
		#endregion
	}
	#endregion
	
	#region TemporaryUpgrades
	/// <summary>
	/// numOfLimit is the remaining count and originalLimit the starting one, counted in the unit
	/// howLimited names.
	/// </summary>
	public class TemporaryUpgrade : Upgrade
	{
		#region Enums
		public enum LimitedBy
		{
			Floors,
			Uses,
			Waves
		}
		#endregion Enums
	
		#region Members
		public LimitedBy howLimited;
		public int		 numOfLimit;
		public int		 originalLimit;
		#endregion
	}
	#endregion
	
	#region Dojo
	/// <summary>
	/// Tracks attack and defence training as a level plus a part within that level; the cached
	/// multipliers must be refreshed whenever either changes.
	/// </summary>
	private class DojoSkills
	{
		private int attackLevel = 1;
		private int attackPart = 0;
		private float attackMultiplier = 1.0f;
		private int defenseLevel = 1;
		private int defensePart = 0;
		private float defenseMultiplier = 1.0f;
	
		public string GetSaveStr()
		{
			// Four caret-separated ints, attack level, attack part, defence level, defence part,
			// in the order Load reads them.
			return attackLevel + "^" + attackPart + "^" + defenseLevel + "^" + defensePart;
		}
	
		public void Load(string[] saveData)
		{
			// Needs at least four integer fields; fewer throw an index error and non-numbers a
			// format error, leaving earlier fields already changed.
			this.attackLevel = int.Parse(saveData[0]);
			this.attackPart = int.Parse(saveData[1]);
			this.defenseLevel = int.Parse(saveData[2]);
			this.defensePart = int.Parse(saveData[3]);
			UpdateSkillMultipliers();
		}
		public void Clear()
		{
			attackLevel = 1;
			attackPart = 0;
			defenseLevel = 1;
			defensePart = 0;
			UpdateSkillMultipliers();
		}
	
		/// <summary>
		/// Returns the current skill level and part that the player has for this skill.
		/// </summary>
		public bool GetCurrent(out int skillLevel, out int skillPart, CustomisationMgr.DojoSkillData.SkillType skillType)
		{
			switch (skillType)
			{
			case CustomisationMgr.DojoSkillData.SkillType.Attack:
				skillLevel = attackLevel;
				skillPart = attackPart;
				return true;
			case CustomisationMgr.DojoSkillData.SkillType.Defense:
				skillLevel = defenseLevel;
				skillPart = defensePart;
				return true;
			default:
				skillLevel = 1;
				skillPart = 0;
				return false;
			}
		}
	
		/// <summary>
		/// "-1" is returned for any skill whose level or part has no entry in the shop data,
		/// including when the data is not loaded.
		/// </summary>
		public void GetCurrentSwrveIDs(out string attackSwrveID, out string defenseSwrveID)
		{
			attackSwrveID = "-1";
			defenseSwrveID = "-1";
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			if(!custMgr) {
				return;
			}
			CustomisationMgr.DojoSkillData foundItem = null;
			if(custMgr.FindDojoItem(out foundItem, attackLevel, CustomisationMgr.DojoSkillData.SkillType.Attack)) {       
				foreach(CustomisationMgr.DojoSkillProp prop in foundItem.proportions) {
					if(prop.skillPart == attackPart) {
						attackSwrveID = prop.swrveID;
						break;
					}
				}
			}
	
			if(custMgr.FindDojoItem(out foundItem, defenseLevel, CustomisationMgr.DojoSkillData.SkillType.Defense )) {       
				foreach(CustomisationMgr.DojoSkillProp prop in foundItem.proportions) {
					if(prop.skillPart == defensePart) {
						defenseSwrveID = prop.swrveID;
						break;
					}
				}
			}
		}
	
		public void UpgradeSkill(CustomisationMgr.DojoSkillData.SkillType skillType, out string swrveID)
		{
			swrveID = "-1";
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			if(!custMgr) {
				return;
			}
			switch (skillType)
			{
			case CustomisationMgr.DojoSkillData.SkillType.Attack:
				{
					// First tries the next part within the current level; only when that level has
					// no such part does it roll over to part 0 of the next level.
					int nextAttackPart = attackPart + 1;
					CustomisationMgr.DojoSkillData foundItem = null;
					if(custMgr.FindDojoItem(out foundItem, attackLevel, skillType)) {       
						foreach(CustomisationMgr.DojoSkillProp prop in foundItem.proportions) {
							if(prop.skillPart == nextAttackPart) {
								attackPart = nextAttackPart;
								UpdateSkillMultipliers();
								swrveID = prop.swrveID;
								return;
							}
						}
						// When no next level exists the skill stays maxed and swrveID stays "-1",
						// which callers can use to detect the cap.
						if(custMgr.FindDojoItem(out foundItem, attackLevel + 1, skillType )) {       
							++attackLevel;
							attackPart = 0;
							UpdateSkillMultipliers();
							swrveID = foundItem.swrveID;
							return;
						}
	
					}
					break;
				}
			case CustomisationMgr.DojoSkillData.SkillType.Defense:
				{
					int nextDefensePart = defensePart + 1;
					CustomisationMgr.DojoSkillData foundItem = null;
					if(custMgr.FindDojoItem(out foundItem, defenseLevel, skillType)) {       
						foreach(CustomisationMgr.DojoSkillProp prop in foundItem.proportions) {
							if(prop.skillPart == nextDefensePart) {
								defensePart = nextDefensePart;
								UpdateSkillMultipliers();
								swrveID = prop.swrveID;
								return;
							}
						}
						if(custMgr.FindDojoItem(out foundItem, defenseLevel + 1, skillType )) {       
							++defenseLevel;
							defensePart = 0;
							UpdateSkillMultipliers();
							swrveID = foundItem.swrveID;
							return;
						}      
					}
					break;
				}
			default:
				break;
			}
		}
	
		public float GetAttackMultiplier()
		{
			return attackMultiplier;
		}
		public float GetDefenseMultiplier()
		{
			return defenseMultiplier;
		}
		public int GetAttackDisplayValue()
		{
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.DojoSkillData foundItem = null;
			if (custMgr != null && custMgr.FindDojoItem(out foundItem, attackLevel, CustomisationMgr.DojoSkillData.SkillType.Attack))
			{
				foreach(CustomisationMgr.DojoSkillProp prop in foundItem.proportions) {
					if(prop.skillPart == attackPart) {
						return prop.displayValue;
					}
				}
			}
			// 100 is the display fallback when the level or part has no data, matching a base
			// multiplier of 1.0.
			return 100;
		}
		public int GetDefenseDisplayValue()
		{
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.DojoSkillData foundItem = null;
			if (custMgr != null && custMgr.FindDojoItem(out foundItem, defenseLevel, CustomisationMgr.DojoSkillData.SkillType.Defense))
			{
				foreach(CustomisationMgr.DojoSkillProp prop in foundItem.proportions) {
					if(prop.skillPart == defensePart) {
						return prop.displayValue;
					}
				}
			}
			return 100;
		}
	
		public float GetDisplayAttackMultiplier()
		{
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			if(!custMgr) {
				return 0.0f;
			}
			float attackMul = 0.0f;
			float prevLevelMul = 0.0f;
			CustomisationMgr.DojoSkillData foundItem = null;
			if(custMgr.FindDojoItem(out foundItem, attackLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Attack)) {
				// Display values are cumulative across levels, so the previous level's last value
				// is subtracted to show progress within the current level; at level 1 no previous
				// level is found and nothing is subtracted.
				prevLevelMul = foundItem.proportions.Last().displayValue;
			}
			attackMul = GetAttackDisplayValue();
	
			return attackMul - prevLevelMul;
		}
		public float GetDisplayDefenseMultiplier()
		{
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			if(!custMgr) {
				return 0.0f;
			}
			float defenseMul = 0.0f;
			float prevLevelMul = 0.0f;
			CustomisationMgr.DojoSkillData foundItem = null;
			if(custMgr.FindDojoItem(out foundItem, defenseLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Defense)) {
				prevLevelMul = foundItem.proportions.Last().displayValue;
			}
			defenseMul = GetDefenseDisplayValue();
	
			return defenseMul - prevLevelMul;
		}
	
		public float GetNextAttackMultiplier()
		{
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			if(!custMgr) {
				return 0.0f;
			}
			float attackMul = 0.0f;
			float prevLevelMul = 0.0f;
			CustomisationMgr.DojoSkillData foundItem = null;
			if(custMgr.FindDojoItem(out foundItem, attackLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Attack)) {
				prevLevelMul = foundItem.proportions.Last().displayValue;
			}
			if(custMgr.FindDojoItem(out foundItem, attackLevel, CustomisationMgr.DojoSkillData.SkillType.Attack)) {
				// At level 1 the current part is shown instead of the next one; past the last part
				// the result stays 0 minus the previous level, so it can be negative.
				if(attackLevel == 1 && attackPart < foundItem.proportions.Count) {
					attackMul = foundItem.proportions[attackPart].displayValue;
				}else if(attackPart+1 < foundItem.proportions.Count) {
					attackMul = foundItem.proportions[attackPart+1].displayValue;
				}
			}
	
			return attackMul - prevLevelMul;
		}
		public float GetNextDefenseMultiplier()
		{
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			if(!custMgr) {
				return 0.0f;
			}
			float defenseMul = 0.0f;
			float prevLevelMul = 0.0f;
			CustomisationMgr.DojoSkillData foundItem = null;
			if(custMgr.FindDojoItem(out foundItem, defenseLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Defense)) {
				prevLevelMul = foundItem.proportions.Last().displayValue;
			}
			if(custMgr.FindDojoItem(out foundItem, defenseLevel, CustomisationMgr.DojoSkillData.SkillType.Defense)) {
				if(defenseLevel == 1 && defensePart < foundItem.proportions.Count) {
					defenseMul = foundItem.proportions[defensePart].displayValue;
				}else if(defensePart+1 < foundItem.proportions.Count) {
					defenseMul = foundItem.proportions[defensePart+1].displayValue;
				}
			}
	
			return defenseMul - prevLevelMul;
		}
	
		public float GetMaxAttackMultiplierForLevel()
		{
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			if(!custMgr) {
				return 0.0f;
			}
			float currentLevelMul = 0.0f;
			float prevLevelMul = 0.0f;
			CustomisationMgr.DojoSkillData foundItem = null;
			if(custMgr.FindDojoItem(out foundItem, attackLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Attack)) {
				prevLevelMul = foundItem.proportions.Last().displayValue;
			}
			if(custMgr.FindDojoItem(out foundItem, attackLevel, CustomisationMgr.DojoSkillData.SkillType.Attack)) {
				// Example: previous level ends at 150 and this level ends at 200, giving 50 as the
				// most this level can add.
				currentLevelMul = foundItem.proportions.Last().displayValue;
			}
			return currentLevelMul - prevLevelMul;
		}
		public float GetMaxDefenseMultiplierForLevel()
		{
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			if(!custMgr) {
				return 0.0f;
			}
	
			float currentLevelMul = 0.0f;
			float prevLevelMul = 0.0f;
			CustomisationMgr.DojoSkillData foundItem = null;
			if(custMgr.FindDojoItem(out foundItem, defenseLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Defense)) {
				prevLevelMul = foundItem.proportions.Last().displayValue;
			}
			if(custMgr.FindDojoItem(out foundItem, defenseLevel, CustomisationMgr.DojoSkillData.SkillType.Defense)) {
				currentLevelMul = foundItem.proportions.Last().displayValue;
			}
			return currentLevelMul - prevLevelMul;
		}
		private void UpdateSkillMultipliers()
		{
			attackMultiplier = GetSkillMultiplier(attackLevel, attackPart, CustomisationMgr.DojoSkillData.SkillType.Attack);
			defenseMultiplier = GetSkillMultiplier(defenseLevel, defensePart, CustomisationMgr.DojoSkillData.SkillType.Defense);
		}
	
		private static float GetSkillMultiplier(int skillLevel, int skillPart, CustomisationMgr.DojoSkillData.SkillType skillType)
		{
			CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.DojoSkillData foundItem = null;
			if (custMgr != null && custMgr.FindDojoItem(out foundItem, skillLevel, skillType))
			{
				foreach(CustomisationMgr.DojoSkillProp prop in foundItem.proportions) {
					if(prop.skillPart == skillPart) {
						return prop.multiplier;
					}
				}
			}
			// 1.0 leaves damage unchanged when the data is missing or the part is not listed.
			return 1.0f;
		}
	}
	#endregion
	
	#region IsTheUpgradeHelpers
	private class IsTheUpgrade
	{
		/// <summary>
		/// Wraps one upgrade so its predicates can be passed to list searches, matching on basic
		/// type and value rather than reference.
		/// </summary>
		public IsTheUpgrade(IUpgrade anUpgrade) {
			theUpgrade = anUpgrade;
		}
	
		public bool PredicateTimeBased( TimeBasedUpgrade rhs ) {
			return theUpgrade.IsTheSameAs( rhs.upgrade );
		}
	
		public bool PredicateTemporary( TemporaryUpgrade rhs ) {
			return theUpgrade.IsTheSameAs( rhs.upgrade );
		}
	
		private IUpgrade theUpgrade;
	}

	public enum GearType
	{
		Clothing,
		Accessories,
		Tattoos
	}
	#endregion
}
