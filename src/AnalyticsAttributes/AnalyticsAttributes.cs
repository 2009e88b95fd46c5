/*
 * Defines value-type analytics attributes: each struct in the namespace implements
 * IAnalyticsEventAttribute, pairing a key string (Id) with a string rendering of one value
 * (TextValue). Callers build an attribute from raw numbers, strings, enums, arrays or TimeSpans,
 * then read back Id and TextValue. Formatting such as zero-padded campaign codes, rounding of
 * times and JSON encoding of name lists through Prime31's Json happens only when TextValue is
 * read. Some keys come from shared enums, EnemyTypeHit.EnemyType, NumKicksExecuted.KickDirection
 * and the TutorialStage enums, so one attribute type yields a separate key per enemy, kick
 * direction or swipe. A few static properties build attributes from live game state in
 * LevelManager, CustomisationPlayer and AnalyticsSubmitter at the moment they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Prime31;


namespace AnalyticsAttributes
{
	// Each attribute is mapped to an Unique ID; however you may want to map more than one value to that ID.
	// However if you want different integers to describe different enums, or use different class instances
	// that might hold identical values to that ID, this could become an issue. To be safe, it is recommended
	// that you inherit from IAnalyticsEventAttribute until you have a value you want to associate with
	// an attribute. The integer value is simply an identifier.
	
	public struct FloorNumber : IAnalyticsEventAttribute
	{
		/// <summary>
		/// Chaining to this() zero-initialises every auto-property backing field first, which C#
		/// requires before a struct constructor may assign through a property setter; the same
		/// pattern recurs in every constructor below, so removing it breaks compilation.
		/// </summary>
		public FloorNumber(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string  Id
		{
			get { return "floor_number"; }
		}

		public string TextValue
		{
			// Plain integer text with no padding, e.g. 7 gives "7", unlike the two-digit floor
			// codes further down.
			get { return Value.ToString(); }
		}
	}

	public struct FloorId: IAnalyticsEventAttribute
	{
		/// <summary>
		/// Coordinates are stored exactly as given; padding and the endless special case are
		/// applied only when TextValue is read.
		/// </summary>
		public FloorId(int district, int tower, int floor, bool isEndless)
			: this()
		{
			District = district;
			Tower = tower;
			Floor = floor;
			IsEndless = isEndless;
		}

		public int District { get; private set; }
		public int Tower { get; private set; }
		public int Floor { get; private set; }
		public bool IsEndless { get; private set; }

		public string Id
		{
			get { return "floor_id"; }
		}

		public string TextValue
		{
			get
			{
				// Endless runs report the literal Endless and discard district, tower and floor,
				// so those numbers never reach analytics for such floors.
				if (IsEndless)
					return "Endless";

				// Each number below 10 gets a leading zero so codes line up as text: district 3,
				// tower 12, floor 5 becomes D03_T12_F05; numbers of 100 or more are printed in
				// full, not truncated.
				return string.Format("D{0}_T{1}_F{2}",
					District < 10 ? "0"+District.ToString()  : District.ToString(),
					Tower < 10    ? "0"+Tower.ToString()     : Tower.ToString(),
					Floor < 10    ? "0"+Floor.ToString()     : Floor.ToString());
			}
		}
	}

	public struct CampaignProgress: IAnalyticsEventAttribute
	{
		public CampaignProgress(int district, int tower, int floor)
			: this()
		{
			District = district;
			Tower = tower;
			Floor = floor;
		}

		public int District { get; private set; }
		public int Tower { get; private set; }
		public int Floor { get; private set; }

		public string Id
		{
			get { return "campaign_progress"; }
		}

		public string TextValue
		{
			get
			{
				// Same two-digit padding as FloorId, but with no endless case, so every instance
				// yields a D_T_F code.
				return string.Format("D{0}_T{1}_F{2}",
					District < 10 ? "0"+District.ToString()  : District.ToString(),
					Tower < 10    ? "0"+Tower.ToString()     : Tower.ToString(),
					Floor < 10    ? "0"+Floor.ToString()     : Floor.ToString());
			}
		}

		public static CampaignProgress CurrentProgress
		{
			get
			{
				// Reads the most recently completed level from the LevelManager singleton each
				// time the property is read, so the result reflects state at call time.
				CurrentLevelData currentLevelData = LevelManager.Instance.LatestCompletedLevel;
				// The level data holds zero-based indices, so one is added to each: DistrictIndex
				// 0, TowerIndex 2, FloorIndex 9 gives D01_T03_F10.
				return new CampaignProgress( currentLevelData.DistrictIndex+1, currentLevelData.TowerIndex+1, currentLevelData.FloorIndex+1 );
			}
		}
	}

	public struct UserCampaignProgress: IAnalyticsEventAttribute
	{
		public UserCampaignProgress(int district, int tower)
			: this()
		{
			District = district;
			Tower = tower;
		}

		public int District { get; private set; }
		public int Tower { get; private set; }

		public string Id
		{
			// Shares the campaign_progress key with CampaignProgress, but its value has no floor
			// part, e.g. district 2 tower 4 gives D02_T04, so both formats can arrive under one
			// key.
			get { return "campaign_progress"; }
		}

		public string TextValue
		{
			get
			{
				return string.Format("D{0}_T{1}",
					District < 10 ? "0"+District.ToString()  : District.ToString(),
					Tower < 10    ? "0"+Tower.ToString()     : Tower.ToString());
			}
		}
	}
	
	public struct PlayerXP: IAnalyticsEventAttribute
	{
		public PlayerXP(int XPLevel)
			: this()
		{
			PlayerXPLevel = XPLevel;
		}

		public int PlayerXPLevel { get; private set; }

		public string Id
		{
			get { return "player_xp"; }
		}

		public string TextValue
		{
			get { return PlayerXPLevel.ToString(); }
		}
	}
	
	public struct NonPayerPlayTime: IAnalyticsEventAttribute
	{
		public NonPayerPlayTime(float playTimeSecs, bool paid)
			: this()
		{
			PlayTimeSeconds = playTimeSecs;
			Paid = paid;
		}

		public float PlayTimeSeconds { get; private set; }
		public bool Paid { get; private set; }

		public string Id
		{
			get { return "engaged_non_payer"; }
		}

		public string TextValue
		{
			get
			{
				// Once the player has paid, play time is ignored and the value becomes the literal
				// Converted.
				if (Paid) return "Converted";

				// Seconds become fractional hours, e.g. 5400 seconds gives TotalHours 1.5 and the
				// text "1.5"; the double is formatted with the current culture's number format.
				TimeSpan timeSpan = TimeSpan.FromSeconds(PlayTimeSeconds);

				return timeSpan.TotalHours.ToString();
			}
		}
	}

	public struct RetainedPlayer: IAnalyticsEventAttribute
	{
		public RetainedPlayer(double ownedTimeDays)
			: this()
		{
			OwnedTimeDays = ownedTimeDays;
		}

		public double OwnedTimeDays { get; private set; }
		public string Id
		{
			get { return "retained_player"; }
		}

		public string TextValue
		{
			// Days are printed at full double precision, e.g. 2.5 gives "2.5".
			get { return OwnedTimeDays.ToString(); }
		}
	}

	public struct SocialNetworks: IAnalyticsEventAttribute
	{
		public SocialNetworks(bool facebook, bool twitter)
			: this()
		{
			// After chaining to this() the list is always null here, so each instance gets its own
			// fresh list; names are then appended in a fixed order, Facebook before _Twitter.
			if (SocialNetworkTypes == null)
			SocialNetworkTypes = new List<string>();

			if (facebook)
                SocialNetworkTypes.Add("Facebook");

			if (twitter)
				SocialNetworkTypes.Add("_Twitter");
		}

		/// <summary>
		/// The list is a reference, so copies of this struct share one list and an Add made through
		/// any copy is visible in all of them despite the private setter.
		/// </summary>
		public List<string> SocialNetworkTypes { get; private set; }

		public string Id
		{
			get { return "social_networks"; }
		}

		public string TextValue
		{
			get { // Convert our list of strings to json
                // ToArray copies the list, so with neither flag set the JSON is an empty array and
                // with both it holds two entries in insertion order.
                string[] data = SocialNetworkTypes.ToArray();
				return Json.jsonEncode( data ?? new string[]{ } );
			}
		}
	}

	public struct Conversion: IAnalyticsEventAttribute
	{
		public Conversion(float ukprice)
			: this()
		{
			UKPriceSpent = ukprice;
		}

		public float UKPriceSpent { get; private set; }

		public string Id
		{
			get { return "conversion"; }
		}

		public string TextValue
		{
			get
			{
				// Only an exact zero counts as non-paying; any other amount, however small, is
				// printed as the float's text.
				if (UKPriceSpent == 0f)
					return "Non-Payer";

				return UKPriceSpent.ToString();
			}
		}
	}

	public struct FacebookGender: IAnalyticsEventAttribute
	{
		/// <summary>
		/// Explicit numbers pin each member's integer value, so an int cast to this enum maps 1 to
		/// Male and 2 to Female regardless of member order.
		/// </summary>
		public enum EFacebookGender: int
		{
			Unknown = 0,
			Male = 1,
			Female = 2
		}
		
		public FacebookGender( EFacebookGender gender ) : this()
		{
			Gender = gender;
		}
		
		public EFacebookGender Gender { get; private set; }
		
		public string Id
		{
			get { return "facebook_gender"; }
		}
		
		public string TextValue
		{
			// Enum ToString gives the member name, e.g. Female; an integer cast to this enum that
			// matches no member prints as its number instead.
			get { return Gender.ToString(); }
		}
	}

	public struct FloorSuccess: IAnalyticsEventAttribute
	{
		public FloorSuccess(string value)
			: this()
		{
			Value = value;
		}

		public string Value { get; private set; }

		public string Id
		{
			get { return "floor_success"; }
		}

		public string TextValue
		{
			// The string passes through unchanged, with no conversion, so a null Value gives a
			// null TextValue; DiedFrom, ComboList and the power and gun attributes behave the same
			// way.
			get { return Value; }
		}
	}

	public struct SecondaryObjectivesCompleted: IAnalyticsEventAttribute
	{
		/// <summary>
		/// With params, calling with no arguments yields an empty array, while passing null
		/// explicitly stores null, which TextValue swaps for an empty array before encoding.
		/// </summary>
		public SecondaryObjectivesCompleted(params string[] secondaryObjectiveNames)
			: this()
		{
			// The caller's array is stored, not copied, so later changes to that array alter what
			// is reported; the other params-array attributes below store theirs the same way.
			SecondaryObjectives = secondaryObjectiveNames;
		}

		public string[] SecondaryObjectives { get; private set; }

		public string Id
		{
			get { return "secondary_objectives_completed"; }
		}

		public string TextValue
		{
			// Json.jsonEncode turns the names into JSON array text; the null fallback keeps an
			// explicitly passed null from reaching the encoder.
			get { return Json.jsonEncode( SecondaryObjectives ?? new string[]{} ); }
		}
	}

	public struct DiedFrom: IAnalyticsEventAttribute
	{
		public DiedFrom(string value)
			: this()
		{
			Value = value;
		}

		public string Value
		{
			get; private set;
		}

		public string Id
		{
			get { return "died_from"; }
		}

		public string TextValue
		{
			get { return Value; }
		}
	}

	public struct ReviveCount: IAnalyticsEventAttribute
	{
		public ReviveCount(int numRevives)
			: this()
		{
			NumRevives = numRevives;
		}

		public int NumRevives { get; private set; }

		public string Id
		{
			get { return "revive_count"; }
		}

		public string TextValue
		{
			get { return NumRevives.ToString(); }
		}
	}

	public struct SuccessfulEvades: IAnalyticsEventAttribute
	{
		public SuccessfulEvades(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "successful_evades"; }
		}
		
		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct StrikesReceived: IAnalyticsEventAttribute
	{
		public StrikesReceived(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "strikes_received"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumEnemiesKilled: IAnalyticsEventAttribute
	{
		public NumEnemiesKilled(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "enemies_killed"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumEnemyStrikesMissed: IAnalyticsEventAttribute
	{
		public NumEnemyStrikesMissed(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "enemy_misses"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumTargetedEnemies: IAnalyticsEventAttribute
	{
		public NumTargetedEnemies(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "targeted_enemies"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumTagsUsed: IAnalyticsEventAttribute
	{
		public NumTagsUsed(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "tags_used"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct SmartBombExpireState: IAnalyticsEventAttribute
	{
		public SmartBombExpireState(WeaponSelectionMode.WeaponModeExpireState value)
			: this()
		{
			Value = value;
		}

		public WeaponSelectionMode.WeaponModeExpireState Value { get; private set; }

		public string Id
		{
			get { return "expire_state"; }
		}

		public string TextValue
		{
			// The enum member name becomes the value, so renaming a member of
			// WeaponModeExpireState changes the reported text.
			get { return Value.ToString(); }
		}
	}

	public struct EnemyTypeHit: IAnalyticsEventAttribute
	{
		/// <summary>
		/// The enemy category decides the key and the count decides the value, so two instances
		/// with different types report under different keys.
		/// </summary>
		public EnemyTypeHit(EnemyTypeHit.EnemyType type, int value)
			: this()
		{
			Type = type;
			Value = value;
		}

		public EnemyType Type { get; private set; }
		public int Value { get; private set; }

		public string Id
		{
			// The key is built from the enum member name, e.g. Ghoul gives Ghoul_hit, so renaming
			// or adding a member renames or adds an analytics key.
			get { return Type.ToString() + "_hit"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}

		/// <summary>
		/// EnemyTypeKilled, EnemyDamageCaused, EnemyActualDamageCaused and
		/// EnemyActualRangedDamageCaused also use this enum, each appending its own suffix to the
		/// member name.
		/// </summary>
		public enum EnemyType
		{
			BrokenWheel,
			ToxicYouth,
			Ghoul,
			KnifeHigh,
			KnifeLow,
			KnifeMixed,
	            Barrel,
	            Samurai,
	            Albino,
	            Voodoo,
	            Baller,
			FatBoss
		}
	}

	public struct EnemyTypeKilled: IAnalyticsEventAttribute
	{
		// Kills are mapped to the damage type category since they're the same list
		public EnemyTypeKilled(EnemyTypeHit.EnemyType type, int value)
			: this()
		{
			Type = type;
			Value = value;
		}

		public EnemyTypeHit.EnemyType Type { get; private set; }
		public int Value { get; private set; }

		public string Id
		{
			// Same naming rule as EnemyTypeHit with suffix _killed, e.g. FatBoss gives
			// FatBoss_killed.
			get { return Type.ToString() + "_killed"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct EnemyDamageCaused: IAnalyticsEventAttribute
	{
		public EnemyDamageCaused(EnemyTypeHit.EnemyType type, int value)
			: this()
		{
			Type = type;
			Value = value;
		}

		public EnemyTypeHit.EnemyType Type { get; private set; }
		public int Value { get; private set; }

		public string Id
		{
			// Suffix _damage, e.g. Barrel gives Barrel_damage.
			get { return Type.ToString() + "_damage"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct EnemyActualDamageCaused: IAnalyticsEventAttribute
	{
		public EnemyActualDamageCaused(EnemyTypeHit.EnemyType type, int value)
			: this()
		{
			Type = type;
			Value = value;
		}

		public EnemyTypeHit.EnemyType Type { get; private set; }
		public int Value { get; private set; }

		public string Id
		{
			// Suffix _actual_damage differs from EnemyDamageCaused's _damage, so both figures for
			// one enemy type can sit in a single event under separate keys.
			get { return Type.ToString() + "_actual_damage"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct EnemyActualRangedDamageCaused: IAnalyticsEventAttribute
	{
		public EnemyActualRangedDamageCaused(EnemyTypeHit.EnemyType type, int value)
			: this()
		{
			Type = type;
			Value = value;
		}

		public EnemyTypeHit.EnemyType Type { get; private set; }
		public int Value { get; private set; }

		public string Id
		{
			// e.g. Samurai gives Samurai_actual_ranged_damage.
			get { return Type.ToString() + "_actual_ranged_damage"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumPunchesExecuted: IAnalyticsEventAttribute
	{
		public NumPunchesExecuted(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "punches_made"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumPunchesContacted: IAnalyticsEventAttribute
	{
		public NumPunchesContacted(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "punches_hit"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct PunchDamage: IAnalyticsEventAttribute
	{
		public PunchDamage(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "punches_damage"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumKicksExecuted: IAnalyticsEventAttribute
	{
		/// <summary>
		/// NumKicksContacted, KicksDamage and FirstContactType also use this enum; NormalE is
		/// pinned to 0 and the rest count up from it.
		/// </summary>
		public enum KickDirection
		{
			NormalE = 0,
			NormalNE,
			NormalSE,
			FloorE,
			FloorNE,
			AerialE,
			AerialSE,
			/// <summary>
			/// All has no case of its own in the Id switches, so it lands on the default key
			/// without a direction, such as kicks_made.
			/// </summary>
			All
		}

		public NumKicksExecuted(int value, KickDirection direction)
			: this()
		{
			Value = value;
			Direction = direction;
		}

		public int Value { get; private set; }
        public KickDirection Direction { get; private set; }

		public string Id
		{
			get
			{
				// Each direction maps to its own key; All or any out-of-range value cast to the
				// enum falls to the default kicks_made.
				switch (Direction)
				{
					case KickDirection.NormalE:		return "kicks_NormalE_made";
					case KickDirection.NormalNE:	return "kicks_NormalNE_made";
					case KickDirection.NormalSE:	return "kicks_NormalSE_made";
					case KickDirection.FloorE:		return "kicks_FloorE_made";
					case KickDirection.FloorNE:		return "kicks_FloorNE_made";
					case KickDirection.AerialE:		return "kicks_AerialE_made";
					case KickDirection.AerialSE:	return "kicks_AerialSE_made";
					default:						return "kicks_made";
				}
			}
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

    public struct NumKicksContacted : IAnalyticsEventAttribute
    {
        public NumKicksContacted(int value, NumKicksExecuted.KickDirection direction)
            : this()
        {
            Value = value;
            Direction = direction;
        }

        public int Value { get; private set; }
        public NumKicksExecuted.KickDirection Direction { get; private set; }

        public string Id
        {
            get
            {
                // Mirrors the NumKicksExecuted mapping with _hit in place of _made, so adding a
                // direction means updating this switch, the other two and the enum together.
                switch (Direction)
                {
                    case NumKicksExecuted.KickDirection.NormalE: return "kicks_NormalE_hit";
                    case NumKicksExecuted.KickDirection.NormalNE: return "kicks_NormalNE_hit";
                    case NumKicksExecuted.KickDirection.NormalSE: return "kicks_NormalSE_hit";
                    case NumKicksExecuted.KickDirection.FloorE: return "kicks_FloorE_hit";
                    case NumKicksExecuted.KickDirection.FloorNE: return "kicks_FloorNE_hit";
                    case NumKicksExecuted.KickDirection.AerialE: return "kicks_AerialE_hit";
                    case NumKicksExecuted.KickDirection.AerialSE: return "kicks_AerialSE_hit";
                    default: return "kicks_hit";
                }
            }
        }

        public string TextValue
        {
            get { return Value.ToString(); }
        }
    }

    public struct KicksDamage : IAnalyticsEventAttribute
    {
        public KicksDamage(int value, NumKicksExecuted.KickDirection direction)
            : this()
        {
            Value = value;
            Direction = direction;
        }

		public int Value { get; private set; }
        public NumKicksExecuted.KickDirection Direction { get; private set; }

        public string Id
        {
            get
            {
                // Default kicks_damage covers All and any unlisted value.
                switch (Direction)
                {
                    case NumKicksExecuted.KickDirection.NormalE:    return "kicks_NormalE_damage";
                    case NumKicksExecuted.KickDirection.NormalNE:   return "kicks_NormalNE_damage";
                    case NumKicksExecuted.KickDirection.NormalSE:   return "kicks_NormalSE_damage";
                    case NumKicksExecuted.KickDirection.FloorE:     return "kicks_FloorE_damage";
                    case NumKicksExecuted.KickDirection.FloorNE:    return "kicks_FloorNE_damage";
                    case NumKicksExecuted.KickDirection.AerialE:    return "kicks_AerialE_damage";
                    case NumKicksExecuted.KickDirection.AerialSE:   return "kicks_AerialSE_damage";
                    default:                                        return "kicks_damage";
                }
            }
        }

        public string TextValue
        {
			get { return Value.ToString(); }
        }
    }

	public struct NumWeaponSwings: IAnalyticsEventAttribute
	{
		public NumWeaponSwings(int value)
			: this()
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		
		public string Id
		{
			get { return "weapon_swings"; }
		}
		
		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}
	
	public struct NumWeaponsContacted: IAnalyticsEventAttribute
	{
		public NumWeaponsContacted(int value)
			: this()
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		
		public string Id
		{
			get { return "weapons_hit"; }
		}
		
		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}
	
	public struct WeaponDamage: IAnalyticsEventAttribute
	{
		public WeaponDamage(int value)
			: this()
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		
		public string Id
		{
			get { return "weapons_damage"; }
		}
		
		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumCombosExecuted: IAnalyticsEventAttribute
	{
		public NumCombosExecuted(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "num_combos"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct ComboList: IAnalyticsEventAttribute
	{
		public ComboList(string value)
			: this()
		{
			Value = value;
		}

		public string Value { get; private set; }

		public string Id
		{
			get { return "combo_counts"; }
		}

		public string TextValue
		{
			get { return Value; }
		}
	}

	public struct NumJumps: IAnalyticsEventAttribute
	{
		public NumJumps(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "num_jumps"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumSmartBombUsed: IAnalyticsEventAttribute
	{
		public NumSmartBombUsed(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "num_gun_used"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct NumCrouches: IAnalyticsEventAttribute
	{
		public NumCrouches(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "num_crouches"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}
	
	public struct FloorEnteredCount : IAnalyticsEventAttribute
	{
		public FloorEnteredCount(int value)
			: this()
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		
		public string Id
		{
			get { return "floor_entered_count"; }
		}
		
		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct TimeTaken: IAnalyticsEventAttribute
	{
		/// <summary>
		/// The full TimeSpan is stored; rounding happens only when TextValue is read.
		/// </summary>
		public TimeTaken(TimeSpan value)
			: this()
		{
			Value = value;
		}

		public TimeSpan Value { get; private set; }

		public string Id
		{
			get { return "time_taken"; }
		}

		public string TextValue
		{
			// Rounds to tenths: 12.34 s gives 123.4, rounded to 123, times 0.1f is about 12.3;
			// Math.Round sends halves to the even neighbour, so 12.25 s gives 122.5, rounded to
			// 122, reported as 12.2.
			get { return (0.1f * (int)System.Math.Round(10*Value.TotalSeconds)).ToString(); } // 10ths of a second, rounded is adequate
		}
	}

	public struct FloorReplayCount: IAnalyticsEventAttribute
	{
		public FloorReplayCount(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "replay_count"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct TimeTilFirstContact : IAnalyticsEventAttribute
	{
		public TimeTilFirstContact(TimeSpan value)
			: this()
		{
			Value = value;
		}

		public TimeSpan Value { get; private set; }

		public string Id
		{
			get { return "first_hit_time"; }
		}

		public string TextValue
		{
			// Unlike TimeTaken there is no rounding, e.g. 1.2345 seconds prints as 1.2345.
			get { return Value.TotalSeconds.ToString(); }
		}
	}
	
	public struct FirstContactType: IAnalyticsEventAttribute
	{
		/// <summary>
		/// Chooses what TextValue reports; only Kick makes use of the stored KickDirection.
		/// </summary>
		public enum ActionType
		{
			Punch,
			Kick,
			SmartBomb,
			Weapon,
		}
		
		public FirstContactType(ActionType contactAction, NumKicksExecuted.KickDirection kickDirection)
			: this()
		{
			ContactAction = contactAction;
			KickDirection = kickDirection;
		}
		
		public ActionType ContactAction { get; private set; }
		public NumKicksExecuted.KickDirection KickDirection { get; private set; }
		
		public string Id
		{
			get { return "first_hit_type"; }
		}
		
		public string TextValue
		{
			get
			{
				// Punch, SmartBomb and Weapon report their enum names and ignore KickDirection;
				// Kick appends the direction's name, e.g. kick_FloorNE.
				switch (ContactAction)
				{
				    case ActionType.Punch:     return ActionType.Punch.ToString();
				    case ActionType.Kick:      return "kick_" + KickDirection.ToString();
				    case ActionType.SmartBomb: return ActionType.SmartBomb.ToString();
				    case ActionType.Weapon:    return ActionType.Weapon.ToString();
				}
				
				// Reached only for a value outside the four members, which is then reported as a
				// kick with the stored direction.
				return "kick_" + KickDirection.ToString();
			}
		}
	}

	public struct NumIncorrectTaps: IAnalyticsEventAttribute
	{
		/// <summary>
		/// Direction selects the key and Value supplies the count.
		/// </summary>
		public NumIncorrectTaps(int value, TutorialStage.TutorialTapFacing direction)
			: this()
		{
			Value = value;
			Direction = direction;
		}
		
		public TutorialStage.TutorialTapFacing Direction { get; private set; }
		public int Value { get; private set; }
		
		public string Id
		{
			get 
			{ 
				// Only Right and Left have their own keys; any other facing falls back to
				// bad_taps.
				switch (Direction)
				{
				    case TutorialStage.TutorialTapFacing.Right: return "bad_taps_R";
				    case TutorialStage.TutorialTapFacing.Left:  return "bad_taps_L";
				    default:                                    return "bad_taps";
				}
			}
		}
		
		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}
	
	public struct NumIncorrectSwipes: IAnalyticsEventAttribute
	{
		public NumIncorrectSwipes(int value, TutorialStage.TutorialSwipeType direction)
			: this()
		{
			Value = value;
			Direction = direction;
		}
		
		public TutorialStage.TutorialSwipeType Direction { get; private set; }
		public int Value { get; private set; }
		
		public string Id
		{
			get 
			{ 
				// Eight swipe directions map to short compass suffixes; any other swipe type gives
				// bad_swipes.
				switch (Direction)
				{
				    case TutorialStage.TutorialSwipeType.Right:     return "bad_swipes_R";
				    case TutorialStage.TutorialSwipeType.DownRight: return "bad_swipes_DR";
				    case TutorialStage.TutorialSwipeType.Down:      return "bad_swipes_D";
				    case TutorialStage.TutorialSwipeType.DownLeft:  return "bad_swipes_DL";
				    case TutorialStage.TutorialSwipeType.Left:      return "bad_swipes_L";
				    case TutorialStage.TutorialSwipeType.UpLeft:    return "bad_swipes_UL";
				    case TutorialStage.TutorialSwipeType.Up:        return "bad_swipes_U";
				    case TutorialStage.TutorialSwipeType.UpRight:   return "bad_swipes_UR";
				    default:                                        return "bad_swipes";
				}
			}
		}
		
		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct TimedOut: IAnalyticsEventAttribute
	{
		public TimedOut(bool value)
			: this()
		{
			Value = value;
		}
		
		public bool Value { get; private set; }
		
		public string Id
		{
			get { return "timed_out"; }
		}
		
		public string TextValue
		{
			// bool.ToString gives True or False, capitalised.
			get { return Value.ToString(); }
		}
	}

	public struct ScoreAchieved: IAnalyticsEventAttribute
	{
		public ScoreAchieved( int value)
			: this()
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		
		public string Id
		{
			get { return "score_achieved"; }
		}
		
		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct CashAwarded: IAnalyticsEventAttribute
	{
		public CashAwarded( int value)
			: this()
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		
		public string Id
		{
			get { return "cash_awarded"; }
		}
		
		public string TextValue
		{
			get { return Value.ToString(); }
		}
	}

	public struct PerksActive: IAnalyticsEventAttribute
	{
		public PerksActive( params string[] perkNames)
			: this()
		{
			PerkNames = perkNames;
		}
		
		public string[] PerkNames { get; private set; }
		
		public string Id
		{
			get { return "perks_active"; }
		}
		
		public string TextValue
		{
			// A null array, from passing null explicitly, is encoded as an empty JSON array.
			get { return Json.jsonEncode( PerkNames ?? new string[]{} ); }
		}
	}

	public struct ItemsUsed : IAnalyticsEventAttribute
	{
		public ItemsUsed(params string[] itemNames)
			: this()
		{
			ItemNames = itemNames;
		}
		
		public string[] ItemNames { get; private set; }
		
		public string Id
		{
			get { return "items_used"; }
		}
		
		public string TextValue
		{
			get { return Json.jsonEncode(ItemNames ?? new string[]{} ); }
		}
	}

	public struct AttackReplay: IAnalyticsEventAttribute
	{
		/// <summary>
		/// Exposed as a public field, not a private-set property, so the names can be replaced
		/// after construction.
		/// </summary>
		public string[] AttackNames;
		
		public AttackReplay(params string[] attackNames)
			: this()
		{
			AttackNames = attackNames;
		}
		
		public string Id
		{
			get { return "attack_replay"; }
		}
		
		public string TextValue
		{
			get { return Json.jsonEncode( AttackNames ?? new string[]{} ); }
		}
	}

	// CUSTOMISATION ATTRIBUTES
	public struct PlayerLevel : IAnalyticsEventAttribute
	{
		public PlayerLevel(int value)
			: this()
		{
			Value = value;
		}

		public int Value { get; private set; }

		public string Id
		{
			get { return "player_level"; }
		}

		public string TextValue
		{
			get { return Value.ToString(); }
		}

		public static PlayerLevel CurrentLevel
		{
			get
			{
				// CustomisationPlayer may have no persistent instance; the level then stays at 0
				// instead of a call being made on null.
				CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
				int level = 0;

				if (customPlayer != null)
				{
					level = customPlayer.GetCurrentLevel();
				}

				return new PlayerLevel(level);
			}
		}
	}

	public struct PlayerAttackPower : IAnalyticsEventAttribute
	{
		public PlayerAttackPower(string attackid)
			: this()
		{
			AttackID = attackid;
		}

		public string AttackID { get; private set; }

		public string Id
		{
			get { return "attack_power"; }
		}

		public string TextValue
		{
			get { return AttackID; }
		}
	}

	public struct PlayerDefensePower : IAnalyticsEventAttribute
	{
		public PlayerDefensePower(string defenseid)
			: this()
		{
			DefenseID = defenseid;
		}

		public string DefenseID { get; private set; }

		public string Id
		{
			get { return "defense_power"; }
		}

		public string TextValue
		{
			get { return DefenseID; }
		}
	}

	public struct PlayerEquipmentFitted : IAnalyticsEventAttribute
	{
		/// <summary>
		/// Public field like AttackReplay; PlayerTattooEquipped and PlayerClothesEquipped use the
		/// same layout and differ only in their key.
		/// </summary>
		public string[] EquipmentNames;

		public PlayerEquipmentFitted(params string[] equipmentNames)
			: this()
		{
			EquipmentNames = equipmentNames;
		}

		public string Id
		{
			get { return "equipment_fitted"; }
		}

		public string TextValue
		{
			get { return Json.jsonEncode( EquipmentNames ?? new string[]{} ); }
		}
	}

	public struct PlayerTattooEquipped : IAnalyticsEventAttribute
	{
		public string[] EquipmentNames;

		public PlayerTattooEquipped(params string[] equipmentNames)
			: this()
		{
			EquipmentNames = equipmentNames;
		}

		public string Id
		{
			get { return "tattoo_equipped"; }
		}

		public string TextValue
		{
			get { return Json.jsonEncode( EquipmentNames ?? new string[]{} ); }
		}
	}

	public struct PlayerClothesEquipped : IAnalyticsEventAttribute
	{
		public string[] EquipmentNames;

		public PlayerClothesEquipped(params string[] equipmentNames)
			: this()
		{
			EquipmentNames = equipmentNames;
		}

		public string Id
		{
			get { return "clothes_equipped"; }
		}

		public string TextValue
		{
			get { return Json.jsonEncode( EquipmentNames ?? new string[]{} ); }
		}
	}

	public struct PlayerGunEquipped : IAnalyticsEventAttribute
	{
		public PlayerGunEquipped(string value)
			: this()
		{
			Value = value;
		}

		public string Value { get; private set; }

		public string Id
		{
			get { return "gun_equiped"; }
		}

		public string TextValue
		{
			get { return Value; }
		}
	}




	public struct CumulativeGameTime : IAnalyticsEventAttribute
	{
		public CumulativeGameTime(TimeSpan value) : this()
		{
			Value = value;
		}
		
		public TimeSpan Value { get; private set; }
		
		public string Id
		{
			get { return "cumulative_game_time"; }
		}
		
		public string TextValue
		{
			// Reports whole seconds: Math.Round sends halves to even, so 2.5 s gives 2 and 3.5 s
			// gives 4, and the cast to int keeps that rounded value.
			get { return ( (int) Math.Round( Value.TotalSeconds ) ).ToString(); }
		}
		
		public static CumulativeGameTime CurrentCumulativeTime
		{
			get
			{ // Cumulative of Missions and Endless Mode
				// Adds the stored total to Time.realtimeSinceStartup, the seconds since the
				// application started, e.g. 3600 stored plus 120.4 gives 3720.4 seconds, which
				// TextValue reports as 3720.
				return new CumulativeGameTime(
					TimeSpan.FromSeconds(
						AnalyticsSubmitter.TotalPlayTimeSec + Time.realtimeSinceStartup ) );
			}
		}
	}

	public struct CumulativeMissionTime : IAnalyticsEventAttribute
	{
		public CumulativeMissionTime(TimeSpan value) : this()
		{
			Value = value;
		}
		
		public TimeSpan Value { get; private set; }
		
		public string Id
		{
			get { return "cumulative_mission_time"; }
		}
		
		public string TextValue
		{
			get { return ( (int)Math.Round( Value.TotalSeconds ) ).ToString(); }
		}
		
		public static CumulativeMissionTime CurrentCumulativeTime
		{
			get
			{
				// Starts from the stored mission total; e.g. 500 stored plus a running non-endless
				// level at 42.5 gives 542.5 seconds, while in endless mode the stored total is
				// returned unchanged.
				float cumMissionTime = AnalyticsSubmitter.TotalMissionTimeSec;
				// Elapsed level time is read in both modes, even when it is not added.
				float levelTime = LevelManager.Instance.LevelTime.ElapsedFloatTime;
				
				// Only count it for non endlessmode, the endlessmode will accumulate separately
				if (!LevelManager.Instance.LatestLevel.IsEndless)
				{
					cumMissionTime += levelTime;
				}
				
				return new CumulativeMissionTime( TimeSpan.FromSeconds( cumMissionTime ) );
			}
		}
	}

	public struct CumulativeEndlessModeTime : IAnalyticsEventAttribute
	{
		public CumulativeEndlessModeTime(TimeSpan value) : this()
		{
			Value = value;
		}
		
		public TimeSpan Value { get; private set; }
		
		public string Id
		{
			get { return "cumulative_endlessmode_time"; }
		}
		
		public string TextValue
		{
			get { return ( (int)Math.Round( Value.TotalSeconds ) ).ToString(); }
		}
		
		public static CumulativeEndlessModeTime CurrentCumulativeTime
		{
			get
			{
				// Mirror of CumulativeMissionTime with the condition inverted, so the running
				// level's time goes into exactly one of the two totals.
				float cumEndlessModeTime = AnalyticsSubmitter.TotalEndlessModeTimeSec;
				float levelTime = LevelManager.Instance.LevelTime.ElapsedFloatTime;
				
				// Only count it for endlessmode
				if (LevelManager.Instance.LatestLevel.IsEndless)
				{
					cumEndlessModeTime += levelTime;
				}
				
				return new CumulativeEndlessModeTime( TimeSpan.FromSeconds( cumEndlessModeTime ) );
			}
		}
	}
}
