/*
 * Base for IGM conditions, each judged at one trigger point and then asked whether it may fire.
 * Factory turns a condition name and a trigger string into a configured subclass, or null. Each
 * virtual On... handler lets a subclass compute a bool and pass it to the matching
 * BaseDo...Update, which stores it; the floor variant also advances the consecutive-true streak
 * and counts down downtime. IsTrue combines the stored result with the downtime, floor frequency
 * and fire-once rules. OnFiring must follow each firing to start downtime, and Load restores the
 * three counters.
 */
using UnityEngine;
using System;

public abstract class IGMCondition
{
	/// <summary>
	/// These are the points at which a condition is judged; Factory maps trigger strings onto them,
	/// and Invalid marks an unrecognised string so that Factory returns null.
	/// </summary>
	public enum TriggerPoint
	{
		FloorComplete,
		TowerEntry,
		DistrictEntry,
		CityEntry,
		MainMenuEntry,
		GearsMenuEntry,
		WeaponsMenuEntry,
		DojoMenuEntry,
		SuppliesMenuEntry,
		ShopExit,
		PowerSkillPurchase,
		Invalid,
		EndlessComplete,
        }

	// Parses the IGM condition specification, and returns the class that represents it
	public static IGMCondition Factory( string conditionName, int priority, int frequency, int downtime, bool canFireMultiple, string triggerPoint )
	{
		// This stays null for an unknown name or for a parameterised name whose parts fail the
		// checks below, which makes Factory return null.
		IGMCondition otherNewCondition = null;
		
		// Extract the condition type, and any parameters
		string conditionUpperCase = conditionName.ToUpper();

		// Simple conditions
		if( conditionUpperCase == "OUT_OF_AMMO" ) otherNewCondition = new IGMOutOfAmmo();
		else if( conditionUpperCase == "OUT_OF_STAMINA" ) otherNewCondition = new IGMOutOfStamina();
		else if( conditionUpperCase == "WEAPON_NOT_USED" ) otherNewCondition = new IGMWeaponNotUsed();
		else if( conditionUpperCase == "WEAPON_USED" ) otherNewCondition = new IGMWeaponUsed();
		else if( conditionUpperCase == "CAN_BUY_PISTOL" ) otherNewCondition = new IGMCanBuyPistol();
		else if( conditionUpperCase == "CAN_BUY_SHOTGUN" ) otherNewCondition = new IGMCanBuyShotgun();
		else if( conditionUpperCase == "CAN_BUY_TATTOO" ) otherNewCondition = new IGMCanBuyTattoo();
		else if( conditionUpperCase == "CAN_BUY_GEAR" ) otherNewCondition = new IGMCanBuyGear();
		else if( conditionUpperCase == "CAN_BUY_DOJO_ATTACK" ) otherNewCondition = new IGMCanBuyDojoAttack();
		else if( conditionUpperCase == "CAN_BUY_DOJO_DEFENSE" ) otherNewCondition = new IGMCanBuyDojoDefense();
		else if( conditionUpperCase == "CAN_BUY_PERK" ) otherNewCondition = new IGMCanBuyPerk();
		else if( conditionUpperCase == "CAN_BUY_ATTACHMENTFORCURRENTWEAPON" ) otherNewCondition = new IGMCanBuyAttachmentForCurrentWeapon();
		else if( conditionUpperCase == "WEAPON_PURCHASED" ) otherNewCondition = new IGMWeaponPurchased();
		else if( conditionUpperCase == "UPGRADE_PURCHASED" ) otherNewCondition = new IGMUpgradePurchased();
		else if( conditionUpperCase == "NO_RECENT_WEAPON_PURCHASE" ) otherNewCondition = new IGMNoRecentWeaponPurchase();
		else if( conditionUpperCase == "NO_RECENT_UPGRADE_PURCHASE" ) otherNewCondition = new IGMNoRecentUpgradePurchase();
		else if( conditionUpperCase == "NO_GEAR_OWNED" ) otherNewCondition = new IGMNoGearOwned();
		else if( conditionUpperCase == "FAIL_OUT_OF_TIME" ) otherNewCondition = new IGMFailOutOfTime();
		else if( conditionUpperCase == "FAIL_OUT_OF_HEALTH" ) otherNewCondition = new IGMFailOutOfHealth();
		else if( conditionUpperCase == "ALWAYS_PASS" ) otherNewCondition = new IGMAlwaysPass();
		else if( conditionUpperCase == "HAS_DISCOUNT_WEAPONS" ) otherNewCondition = new IGMHasDiscountWeapons();
		else if( conditionUpperCase == "HAS_DISCOUNT_GEAR" ) otherNewCondition = new IGMHasDiscountGear();
		else if( conditionUpperCase == "HAS_DISCOUNT_SUPPLIES" ) otherNewCondition = new IGMHasDiscountSupplies();
		else if( conditionUpperCase == "HAS_DISCOUNT_DOJO" ) otherNewCondition = new IGMHasDiscountDojo();
		// Condition requiring extra params...
		else if( conditionUpperCase.StartsWith( "FLOOR_COMPLETE_" ) )
		{
			// Split into params
			string conditionParams = conditionUpperCase.Substring(15);
			// Substring(15) drops the FLOOR_COMPLETE_ prefix, and the rest splits on '_' ("_"[0]
			// is the char). For example, FLOOR_COMPLETE_D1_T2_F3_SUCCESS gives D1, T2, F3 and
			// SUCCESS, and so IGMFloorComplete(1, 2, 3, true).
			string[] parammedInfo = conditionParams.Split("_"[0]);
			if( parammedInfo.Length < 4 )
			{
				otherNewCondition = null;
			}
			else
			{
				// Get district (D#)
				int districtID = -1;
				// Each id needs its letter prefix. A wrong letter leaves -1 and blocks creation,
				// but if the digits don't parse, TryParse sets the id to 0, which passes the -1
				// checks.
				if( parammedInfo[0][0] == 'D' ) int.TryParse( parammedInfo[0].Substring(1), out districtID );
				// Get tower (T#)
				int towerID = -1;
				if( parammedInfo[1][0] == 'T' ) int.TryParse( parammedInfo[1].Substring(1), out towerID );
				// Get floor (F#) - optional
				int floorID = -1;
				// The floor is optional for SUCCESS: a part not starting with F, such as X, keeps
				// floorID at -1. FAILURE requires a floor.
				if( parammedInfo[2][0] == 'F' ) int.TryParse( parammedInfo[2].Substring(1), out floorID );
				
				// Success or failure
				if( parammedInfo[3] == "SUCCESS" && districtID != -1 && towerID != -1 )
				{
					otherNewCondition = new IGMFloorComplete( districtID, towerID, floorID, true );
				}
				else if( parammedInfo[3] == "FAILURE" && districtID != -1 && towerID != -1 && floorID != -1 )
				{
					otherNewCondition = new IGMFloorComplete( districtID, towerID, floorID, false );
				}
			}
		}
		else if( conditionUpperCase.StartsWith( "TOWER_ENTRY_" ) )
		{
			// Split into params
			string conditionParams = conditionUpperCase.Substring(12);
			// Substring(12) drops TOWER_ENTRY_; for example, TOWER_ENTRY_D2_T0 yields
			// IGMTowerEntry(2, 0).
			string[] parammedInfo = conditionParams.Split("_"[0]);
			if( parammedInfo.Length < 2 )
			{
				otherNewCondition = null;
			}
			else
			{
				// Get district (D#)
				int districtID = -1;
				if( parammedInfo[0][0] == 'D' ) int.TryParse( parammedInfo[0].Substring(1), out districtID );
				// Get tower (T#)
				int towerID = -1;
				if( parammedInfo[1][0] == 'T' ) int.TryParse( parammedInfo[1].Substring(1), out towerID );
				
				if( districtID != -1 && towerID != -1 )
				{
					otherNewCondition = new IGMTowerEntry( districtID, towerID );
				}
			}
		}
		else if( conditionUpperCase.StartsWith( "TOWER_LOCK_" ) )
		{
			// Split into params
			string conditionParams = conditionUpperCase.Substring(11);
			// Substring(11) drops TOWER_LOCK_. The third part must be HAS, and the fourth names
			// either a weapon or an LVL level.
			string[] parammedInfo = conditionParams.Split("_"[0]);
			if( parammedInfo.Length < 4 )
			{
				otherNewCondition = null;
			}
			else
			{
				// Get district (D#)
				int districtID = -1;
				if( parammedInfo[0][0] == 'D' ) int.TryParse( parammedInfo[0].Substring(1), out districtID );
				// Get tower (T#)
				int towerID = -1;
				if( parammedInfo[1][0] == 'T' ) int.TryParse( parammedInfo[1].Substring(1), out towerID );
				
				// What's the condition to unlock tower?
				  // Weapon condition
				if( parammedInfo[2] == "HAS" &&
				    (parammedInfo[3] == "PISTOL" || parammedInfo[3] == "SHOTGUN" || parammedInfo[3] == "AUTO") )
				{
					if( districtID != -1 && towerID != -1 )
					{
						// The weapon id is passed upper-cased as written; for example,
						// TOWER_LOCK_D1_T3_HAS_SHOTGUN gives weapon SHOTGUN.
						otherNewCondition = new IGMTowerLockWeapon( districtID, towerID, parammedInfo[3] );
					}
				}
				  // Skill level condition
				else if( parammedInfo[2] == "HAS" &&
				         parammedInfo[3].StartsWith("LVL") )
				{
					int requiredLevel = -1;
					// The level follows the LVL letters and the skill is a fifth part.
					// TOWER_LOCK_D1_T3_HAS_LVL2_DEFENCE gives level 2 with SkillType.Defense,
					// while a level that doesn't parse creates nothing.
					if( int.TryParse( parammedInfo[3].Substring(3), out requiredLevel ) )
					{
						if( parammedInfo[4] == "ATTACK" )
						{
							if( districtID != -1 && towerID != -1 )
							{
								otherNewCondition = new IGMTowerLockSkill( districtID, towerID, requiredLevel, CustomisationMgr.DojoSkillData.SkillType.Attack );
							}
						}
						else if( parammedInfo[4] == "DEFENCE" )
						{
							if( districtID != -1 && towerID != -1 )
							{
								otherNewCondition = new IGMTowerLockSkill( districtID, towerID, requiredLevel, CustomisationMgr.DojoSkillData.SkillType.Defense );
							}
						}
					}
				}
			}
		}


		// Which trigger point are we using this trigger on?
		TriggerPoint triggerPointValue = TriggerPoint.Invalid;
		// This is matched exactly and case-sensitively, unlike the condition name, so a string
		// such as floor_complete leaves Invalid.
		switch( triggerPoint )
		{
			case "FLOOR_COMPLETE": triggerPointValue = TriggerPoint.FloorComplete; break;
			case "SHOP_EXIT": triggerPointValue = TriggerPoint.ShopExit; break;
			case "TOWER_ENTRY": triggerPointValue = TriggerPoint.TowerEntry; break;
			case "DISTRICT_ENTRY": triggerPointValue = TriggerPoint.DistrictEntry; break;
			case "CITY_ENTRY": triggerPointValue = TriggerPoint.CityEntry; break;
			case "MAINMENU_ENTRY": triggerPointValue = TriggerPoint.MainMenuEntry; break;
			case "GEARS_ENTRY": triggerPointValue = TriggerPoint.GearsMenuEntry; break;
			case "WEAPONS_ENTRY": triggerPointValue = TriggerPoint.WeaponsMenuEntry; break;
			case "DOJO_ENTRY": triggerPointValue = TriggerPoint.DojoMenuEntry; break;
			case "SUPPLIES_ENTRY": triggerPointValue = TriggerPoint.SuppliesMenuEntry; break;
			case "PURCHASED_POWER": triggerPointValue = TriggerPoint.PowerSkillPurchase; break;
			default: break;
		}


		// Return a condition mathing the given string name, or null if there isn't one
		if( otherNewCondition != null && triggerPointValue != TriggerPoint.Invalid )
		{
			// Priority, frequency and downtime are copied as given; canFireMultiple is inverted
			// into FiresOnceOnly.
			otherNewCondition.EventPriority = priority;
			otherNewCondition.FloorFrequency = frequency;
			otherNewCondition.FloorDowntime = downtime;
			otherNewCondition.FiresOnceOnly = !canFireMultiple;
			otherNewCondition.MyTriggerPoint = triggerPointValue;
			return otherNewCondition;
		}
		else
		{
			// Reached when either the condition or the trigger point was not recognised, so a
			// valid condition on a bad trigger is dropped.
			return null;
		}
	}

	/// <summary>
	/// Only floor updates move the counters. Downtime drops by one per floor while above zero. The
	/// streak grows on a true floor and resets to 0 on a false one, so true, true, false, true
	/// leaves a streak of 1.
	/// </summary>
	protected void BaseDoFloorUpdate( bool isTrueThisFloor )
	{
		if( waitingDownTime > 0 ) --waitingDownTime;
		if( isTrueThisFloor ) ++floorsItHasBeenTrue;
		else floorsItHasBeenTrue = 0;
		conditionIsTrue = isTrueThisFloor;
	}
	
	/// <summary>
	/// The non-floor updates only record the result; the streak and downtime stay as they were.
	/// </summary>
	protected void BaseDoTowerEntryUpdate( bool isTrueOnTowerEntry )
	{
		conditionIsTrue = isTrueOnTowerEntry;
	}
	
	protected void BaseDoDistrictEntryUpdate( bool isTrueOnDistrictEntry )
	{
		conditionIsTrue = isTrueOnDistrictEntry;
	}
	
	protected void BaseDoCityEntryUpdate( bool isTrueOnCityEntry )
	{
		conditionIsTrue = isTrueOnCityEntry;
	}
	
	protected void BaseDoMainMenuEntryUpdate( bool isTrueOnEntry )
	{
		conditionIsTrue = isTrueOnEntry;
	}

	protected void BaseDoGearsMenuEntryUpdate( bool isTrueOnEntry )
	{
		conditionIsTrue = isTrueOnEntry;
	}
	
	protected void BaseDoWeaponsMenuEntryUpdate( bool isTrueOnEntry )
	{
		conditionIsTrue = isTrueOnEntry;
	}
	
	protected void BaseDoDojoMenuEntryUpdate( bool isTrueOnEntry )
	{
		conditionIsTrue = isTrueOnEntry;
	}
	
	protected void BaseDoSuppliesMenuEntryUpdate( bool isTrueOnEntry )
	{
		conditionIsTrue = isTrueOnEntry;
	}
    
    protected void BaseDoSkillPowerPurchaseUpdate( bool isTrueOnEntry )
    {
        conditionIsTrue = isTrueOnEntry;
    }
    
    protected void BaseDoEndlessCompleteUpdate( bool isTrueOnEntry )
    {
        conditionIsTrue = isTrueOnEntry;
    }

	// Accessors
	public int EventPriority { get; protected set; }
	/// <summary>
	/// This is the minimum streak of consecutive true floors before IsTrue passes; a value of 0 or
	/// less is met at once.
	/// </summary>
	public int FloorFrequency { get; protected set; }
	/// <summary>
	/// Floors to wait after firing; OnFiring copies this into the remaining downtime.
	/// </summary>
	public int FloorDowntime { get; protected set; }
	public bool FiresOnceOnly { get; protected set; }
	public TriggerPoint MyTriggerPoint { get; protected set; }
	
	// Accessors for the remaining downtime, FloorsSet and HasFired
	public bool HasFired() { return hasFiredOnce; }
	public int GetRemainingDowntime() { return waitingDownTime; }
	public int GetFloorsSetTrue() { return floorsItHasBeenTrue; }
	
	// Whether the condition is ready to fire now
	public bool IsTrue()
	{
		// All four tests must hold. Example with FloorFrequency 2 and FloorDowntime 2: two true
		// floors make it ready. After OnFiring, downtime is 2, and the next two true floor updates
		// take it to 1 and then 0. With the streak now 4, it is ready again. The initial downtime
		// of -1 also counts as no wait.
		return conditionIsTrue && waitingDownTime <= 0 && floorsItHasBeenTrue >= FloorFrequency && (!FiresOnceOnly || !hasFiredOnce);
	}
	
	public void OnFiring()
	{
		// Set on every firing, but IsTrue only consults it for once-only conditions.
		hasFiredOnce = true;
		// Downtime starts only if this runs after the condition fires; a FloorDowntime of 0 or
		// less means no wait.
		waitingDownTime = FloorDowntime;
	}

	// Condition checkers
	public virtual void OnFloorComplete() { BaseDoFloorUpdate(false); }
	/// <summary>
	/// The defaults report false, so a subclass is true only at the trigger points it overrides.
	/// </summary>
	public virtual void OnTowerEntry( int districtID, int towerID ) { BaseDoTowerEntryUpdate(false); }
	public virtual void OnDistrictEntry( int districtID ) { BaseDoDistrictEntryUpdate(false); }
	public virtual void OnCityEntry() { BaseDoCityEntryUpdate(false); }
	public virtual void OnMainMenuEntry() { BaseDoMainMenuEntryUpdate(false); }
	public virtual void OnGearsMenuEntry() { BaseDoGearsMenuEntryUpdate(false); }
	public virtual void OnWeaponsMenuEntry() { BaseDoWeaponsMenuEntryUpdate(false); }
	public virtual void OnDojoMenuEntry() { BaseDoDojoMenuEntryUpdate(false);  }
	public virtual void OnSuppliesMenuEntry() { BaseDoSuppliesMenuEntryUpdate(false); }
    public virtual void OnSkillPowerPurchase() { BaseDoSkillPowerPurchaseUpdate(false); }
    public virtual void OnEndlessComplete() { BaseDoEndlessCompleteUpdate(false); }
    
    // -- SAVING --
    public string GetSaveName() { return this.GetType().Name; }
    /// <summary>
    /// Restores the three counters. The last result is not restored and stays false until the next
    /// update.
    /// </summary>
    public void Load( bool hasFiredPreviously, int remainingDowntimePreviously, int floorsItHasBeenTruePreviously )
    {
        hasFiredOnce = hasFiredPreviously;
        waitingDownTime = remainingDowntimePreviously;
        floorsItHasBeenTrue = floorsItHasBeenTruePreviously;
    }
	

    // -- STATE TRACKING --	
    // Number of consecutive floors the condition has been true
    private int floorsItHasBeenTrue = 0;
	
    // Hard lock - hasFired can only be true for onceOnly conditions, and this is the 'in force' marker
    private bool hasFiredOnce = false;
    
    // Keep track of whether it was true
    private bool conditionIsTrue = false;
	
    // Allow the class to have custom distinguishing information, eg TowerComplete_D0_T1 != TowerComplete_D1_T0
    public virtual string GetExtraID() { return string.Empty; }
    
    // Store a hited/downtime marker stating how many floors we have to wait to revalidate
    private int waitingDownTime = -1;	// -1 == no wait, > 0 == waiting, 0 == need to hit
}
