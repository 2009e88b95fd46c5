/*
 * Builds analytics attribute values: each struct pairs a fixed key string (Id) with one captured
 * value and renders that value as text (TextValue) for the IAnalyticsEventAttribute interface. A
 * caller constructs an instance with the value to report and then reads Id and TextValue; the
 * structs share no state and need no call order. Most keys are constant, while the three
 * slot-numbered structs append their slot number to the key. Text comes from ToString, from
 * rounding a TimeSpan, from JSON encoding or from a fixed mapping. The key strings, not the type
 * names, are what gets reported, so renaming a type leaves the key as it was while editing an Id
 * string changes it.
 */
using System;
using System.Globalization;

namespace AnalyticsAttributes
{
	/// <summary>
	/// Most structs below follow this pattern: the constructor stores the value and TextValue calls
	/// ToString, so a purchase of 25 is reported as "25". default(VendingMachinePurchaseAmount) is
	/// still a valid instance and reports "0".
	/// </summary>
	public struct VendingMachinePurchaseAmount : IAnalyticsEventAttribute
	{
		public VendingMachinePurchaseAmount(int value)
		{
			Value = value;
		}
		
		/// <summary>
		/// The private setter means the value can only be set by the constructor or another member
		/// of the struct, so each instance reports the value it was built with.
		/// </summary>
		public int Value { get; private set; }
		public string Id { get { return "vending_machine_purchase_amount"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	

	public struct InGameMessageId : IAnalyticsEventAttribute
	{
		public InGameMessageId(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "in_game_message_id"; } }
		public string TextValue { get { return Value.ToString(); } }
	}


	public struct InGameMessageResponse : IAnalyticsEventAttribute
	{
		public InGameMessageResponse(bool value)
		{
			Value = value;
		}
		
		public bool Value { get; private set; }
		public string Id { get { return "in_game_message_response"; } }
		/// <summary>
		/// bool.ToString gives "True" or "False" with a capital first letter, not JSON-style
		/// lowercase; every bool attribute in this file reports its value this way.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct InGameMessageIsReviewRequest : IAnalyticsEventAttribute
	{
		public InGameMessageIsReviewRequest(bool value)
		{
			Value = value;
		}

		public bool Value { get; private set; }
		public string Id { get { return "in_game_message_is_review_request"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct ReceiptVerifyInvalids : IAnalyticsEventAttribute
	{
		public ReceiptVerifyInvalids(int value)
		{
			Value = value;
		}

		public int Value { get; private set; }
		public string Id { get { return "receipt_verify_invalids"; } }
		/// <summary>
		/// The count is passed through unchanged, so -1 is reported as "-1"; nothing here clamps
		/// the value to a range.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct ReceiptVerifyFails : IAnalyticsEventAttribute
	{
		public ReceiptVerifyFails(int value)
		{
			Value = value;
		}

		public int Value { get; private set; }
		public string Id { get { return "receipt_verify_fails"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct ReceiptVerifyValids : IAnalyticsEventAttribute
	{
		public ReceiptVerifyValids(int value)
		{
			Value = value;
		}

		public int Value { get; private set; }
		public string Id { get { return "receipt_verify_valids"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct ConnectedFriends : IAnalyticsEventAttribute
	{
		public ConnectedFriends(int value)
		{
			Value = value;
		}

		public int Value { get; private set; }
		public string Id { get { return "connected_friends"; } }
		public string TextValue { get { return Value.ToString(); } }
	}


	/// <summary>
	/// The reported key is group_names, which has no relation to the type name, so analytics
	/// queries must use that string.
	/// </summary>
	public struct AbTestGroups : IAnalyticsEventAttribute
	{
		public AbTestGroups(string value)
		{
			Value = value;
		}
		
		public string Value { get; private set; }
		public string Id { get { return "group_names"; } }
		/// <summary>
		/// The string is passed through without ToString, so a null Value, including the one in
		/// default(AbTestGroups), is reported as null rather than as an empty string.
		/// </summary>
		public string TextValue { get { return Value; } }
	}


	public struct IsJailbroken : IAnalyticsEventAttribute
	{
		public IsJailbroken(bool value)
		{
			Value = value;
		}
		
		public bool Value { get; private set; }
		public string Id { get { return "is_jailbroken"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct IsCracked : IAnalyticsEventAttribute
	{
		public IsCracked(bool value)
		{
			Value = value;
		}
		
		public bool Value { get; private set; }
		public string Id { get { return "is_cracked"; } }
		public string TextValue { get { return Value.ToString(); } }
	}


	public struct IsPlistPatched : IAnalyticsEventAttribute
	{
		public IsPlistPatched(bool value)
		{
			Value = value;
		}
		
		public bool Value { get; private set; }
		public string Id { get { return "is_plist_patched"; } }
		public string TextValue { get { return Value.ToString(); } }
	}


	public struct PlistFileSize : IAnalyticsEventAttribute
	{
		public PlistFileSize(long value)
		{
			Value = value;
		}
		
		/// <summary>
		/// Held as a long, so a size above int.MaxValue (2147483647) is reported in full rather
		/// than truncated.
		/// </summary>
		public long Value { get; private set; }
		public string Id { get { return "plist_file_size"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct EndlessWaveReached : IAnalyticsEventAttribute
	{
		public EndlessWaveReached(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "endless_wave_reached"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct CashBagsCollectedCount : IAnalyticsEventAttribute
	{
		public CashBagsCollectedCount(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		/// <summary>
		/// This key and several below carry an endless_ prefix that the type names lack; the
		/// prefixed key string is what gets reported.
		/// </summary>
		public string Id { get { return "endless_cash_bags_collected_count"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct BonusBagsCollectedCount : IAnalyticsEventAttribute
	{
		public BonusBagsCollectedCount(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "endless_bonus_bags_collected_count"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct CashBagsCollectedTotal : IAnalyticsEventAttribute
	{
		public CashBagsCollectedTotal(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "endless_cash_bags_collected_total"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct BonusBagsContents : IAnalyticsEventAttribute
	{
		/// <summary>
		/// Because of params, callers can pass the items directly, as new BonusBagsContents("a",
		/// "b"). Passing no items gives an empty array, while an explicit null argument binds to
		/// the array itself and leaves Value null.
		/// </summary>
		public BonusBagsContents(params string[] value)
		{
			Value = value;
		}
		
		/// <summary>
		/// The array is stored by reference, not copied, so any later change the caller makes to
		/// its elements shows up in TextValue.
		/// </summary>
		public string[] Value { get; private set; }
		public string Id { get { return "endless_bonus_bags_contents"; } }
		/// <summary>
		/// A null Value, whether passed explicitly or left by default(BonusBagsContents), is
		/// swapped for an empty array, so the encoder always receives an array and the text is an
		/// empty JSON array in that case.
		/// </summary>
		public string TextValue { get { return Prime31.Json.jsonEncode(Value ?? new string[] { }); } }
	}
	
	
	public struct EndlessFriendsOvertaken : IAnalyticsEventAttribute
	{
		public EndlessFriendsOvertaken(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "endless_friends_overtaken"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct DidQuit : IAnalyticsEventAttribute
	{
		public DidQuit(bool value)
		{
			Value = value;
		}
		
		public bool Value { get; private set; }
		public string Id { get { return "endless_did_quit"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct CurrentHealth : IAnalyticsEventAttribute
	{
		public CurrentHealth(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "endless_current_health"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct CurrentShield : IAnalyticsEventAttribute
	{
		public CurrentShield(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "endless_current_shield"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct HealthLost : IAnalyticsEventAttribute
	{
		public HealthLost(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "endless_health_lost"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct HealthAtWaveStart : IAnalyticsEventAttribute
	{
		public HealthAtWaveStart(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "endless_health_at_wave_start"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct EnemyMisses : IAnalyticsEventAttribute
	{
		public EnemyMisses(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "enemy_misses"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct EnemiesOnScreen : IAnalyticsEventAttribute
	{
		public EnemiesOnScreen(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "enemies_on_screen"; } }
		public string TextValue { get { return Value.ToString(); } }
	}


	public struct SmartBombsUsed : IAnalyticsEventAttribute
	{
		public SmartBombsUsed(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "smart_bombs_used"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct SmartBombsRemaining : IAnalyticsEventAttribute
	{
		public SmartBombsRemaining(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "smart_bombs_remaining"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct EndlessWaveTime : IAnalyticsEventAttribute
	{
		public EndlessWaveTime(TimeSpan value)
		{
			Value = value;
		}
		
		public TimeSpan Value { get; private set; }
		public string Id { get { return "endless_wave_time"; } }
		/// <summary>
		/// Rounds to tenths of a second: 12.34 s gives 123.4, rounded to 123, times 0.1f gives
		/// 12.3. Math.Round uses banker's rounding, so 12.25 s gives 122.5, which rounds to the
		/// even 122 and is reported as "12.2". The float is formatted with the current culture, so
		/// the decimal separator can be a comma, unlike the Slot time values below that use the
		/// invariant culture.
		/// </summary>
		public string TextValue { get { return (0.1f * (int)Math.Round(10d * Value.TotalSeconds)).ToString(); } }
	}
	
	
	public struct DidRevive : IAnalyticsEventAttribute
	{
		public DidRevive(bool value)
		{
			Value = value;
		}
		
		public bool Value { get; private set; }
		public string Id { get { return "endless_did_revive"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct ConsumableUniqueTag : IAnalyticsEventAttribute
	{
		public ConsumableUniqueTag(string value)
		{
			Value = value;
		}
		
		public string Value { get; private set; }
		public string Id { get { return "consumable_unique_tag"; } }
		/// <summary>
		/// Unlike the other string-valued structs, this calls ToString on Value, so Value must be
		/// non-null; a null, including the one in default(ConsumableUniqueTag), throws
		/// NullReferenceException.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct ConsumableEffect : IAnalyticsEventAttribute
	{
		public ConsumableEffect(CustomisationMgr.ConsumedEffect value)
		{
			Value = value;
		}
		
		public CustomisationMgr.ConsumedEffect Value { get; private set; }
		public string Id { get { return "consumable_effect"; } }
		/// <summary>
		/// The text is whatever CustomisationMgr.ConsumedEffect's ToString returns for the stored
		/// value, so it changes if that type's names or ToString change.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct Killer : IAnalyticsEventAttribute
	{
		public Killer(EnemyTypeHit.EnemyType value)
		{
			Value = value;
		}
		
		public EnemyTypeHit.EnemyType Value { get; private set; }
		public string Id { get { return "killer"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct PerkCollectedMissionTime : IAnalyticsEventAttribute
	{
		public PerkCollectedMissionTime(TimeSpan value)
		{
			Value = value;
		}
		
		public TimeSpan Value { get; private set; }
		public string Id { get { return "perk_collected_mission_time"; } }
		/// <summary>
		/// Reported as whole seconds with banker's rounding: 90.6 s gives "91", 2.5 s gives "2" and
		/// 3.5 s gives "4". The cast to int needs the seconds to fit in an int, which is roughly 68
		/// years.
		/// </summary>
		public string TextValue { get { return ((int)Math.Round(Value.TotalSeconds)).ToString(); } }
	}
	
	
	public struct PerkCollectedEndlessTime : IAnalyticsEventAttribute
	{
		public PerkCollectedEndlessTime(TimeSpan value)
		{
			Value = value;
		}
		
		public TimeSpan Value { get; private set; }
		public string Id { get { return "perk_collected_endless_time"; } }
		/// <summary>
		/// Uses the same whole-second rounding as PerkCollectedMissionTime; only the key differs.
		/// </summary>
		public string TextValue { get { return ((int)Math.Round(Value.TotalSeconds)).ToString(); } }
	}
	
	
	public struct PerkRedeemedMissionTime : IAnalyticsEventAttribute
	{
		public PerkRedeemedMissionTime(TimeSpan value)
		{
			Value = value;
		}
		
		public TimeSpan Value { get; private set; }
		public string Id { get { return "perk_redeemed_mission_time"; } }
		public string TextValue { get { return ((int)Math.Round(Value.TotalSeconds)).ToString(); } }
	}
	
	
	public struct PerkRedeemedEndlessTime : IAnalyticsEventAttribute
	{
		public PerkRedeemedEndlessTime(TimeSpan value)
		{
			Value = value;
		}
		
		public TimeSpan Value { get; private set; }
		public string Id { get { return "perk_redeemed_endless_time"; } }
		public string TextValue { get { return ((int)Math.Round(Value.TotalSeconds)).ToString(); } }
	}
	
	
	public struct VestChargesAtStart : IAnalyticsEventAttribute
	{
		public VestChargesAtStart(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "vest_charges_at_start"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct VestChargesRemaining : IAnalyticsEventAttribute
	{
		public VestChargesRemaining(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "vest_charges_remaining"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct VestChargesUsed : IAnalyticsEventAttribute
	{
		public VestChargesUsed(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "vest_charges_used"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct EndlessFirstTime : IAnalyticsEventAttribute
	{
		public EndlessFirstTime(bool value)
		{
			Value = value;
		}
		
		public bool Value { get; private set; }
		public string Id { get { return "endless_first_time"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct EndlessTimeBetweenNotificationAndPlay : IAnalyticsEventAttribute
	{
		public EndlessTimeBetweenNotificationAndPlay(TimeSpan value)
		{
			Value = value;
		}
		
		public TimeSpan Value { get; private set; }
		/// <summary>
		/// The reported key ends in _district rather than in a word taken from the type name, so
		/// queries must use the key as written here.
		/// </summary>
		public string Id { get { return "endless_time_between_notification_and_district"; } }
		public string TextValue { get { return ((int)Math.Round(Value.TotalSeconds)).ToString(); } }
	}


	public struct TattooPerkSlotsRemaining : IAnalyticsEventAttribute
	{
		public TattooPerkSlotsRemaining(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "tattoo_perk_slots_remaining"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct TattooPerkItem : IAnalyticsEventAttribute
	{
		public TattooPerkItem(string value, int slot)
		{
			Value = value;
			Slot = slot;
		}
		
		public string Value { get; private set; }
		public int Slot { get; private set; }
		/// <summary>
		/// The slot number is appended to the key, so slot 2 gives "tattoo_perk_item_2" and
		/// instances for different slots have distinct keys. The item string is passed through
		/// unchanged, so null stays null.
		/// </summary>
		public string Id { get { return "tattoo_perk_item_" + Slot; } }
		public string TextValue { get { return Value; } }
	}

	
	public struct TattooPerkTimeRemaining : IAnalyticsEventAttribute
	{
		public TattooPerkTimeRemaining(TimeSpan value, int slot)
		{
			Value = value;
			Slot = slot;
		}
		
		public TimeSpan Value { get; private set; }
		public int Slot { get; private set; }
		/// <summary>
		/// The key ends with the slot number, as tattoo_perk_time_remaining_2. The text is the
		/// remaining time in whole seconds, rounded with banker's rounding.
		/// </summary>
		public string Id { get { return "tattoo_perk_time_remaining_" + Slot; } }
		public string TextValue { get { return ((int)Math.Round(Value.TotalSeconds)).ToString(); } }
	}


	public struct GameMode : IAnalyticsEventAttribute
	{
		/// <summary>
		/// Enum member names are sent as text through ToString, so Tower is reported as "Tower" and
		/// renaming a member changes the reported value. default(GameMode) reports "Tower" because
		/// Tower is the zero member.
		/// </summary>
		public enum Mode
		{
			Tower,
			Endless
		}

		public GameMode(GameMode.Mode value)
		{
			Value = value;
		}

		public GameMode.Mode Value { get; private set; }
		/// <summary>
		/// NewStyleGameMode uses the same key but reports "Story" or "Challenge", so values from
		/// both sets can appear under game_mode.
		/// </summary>
		public string Id { get { return "game_mode"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct PerkAppliesToGameMode : IAnalyticsEventAttribute
	{
		public PerkAppliesToGameMode(bool value, int slot)
		{
			Value = value;
			Slot = slot;
		}
		
		public bool Value { get; private set; }
		public int Slot { get; private set; }
		/// <summary>
		/// The slot number is appended to the key, as in the tattoo perk structs, so slot 0 gives
		/// "perk_applies_to_game_mode_0".
		/// </summary>
		public string Id { get { return "perk_applies_to_game_mode_" + Slot; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct TattooBoughtPerkFor : IAnalyticsEventAttribute
	{
		public TattooBoughtPerkFor(string value)
		{
			Value = value;
		}
		
		public string Value { get; private set; }
		public string Id { get { return "tattoo_bought_perk_for"; } }
		public string TextValue { get { return Value; } }
	}
	
	public struct TattooPerkPurchased : IAnalyticsEventAttribute
	{
		public TattooPerkPurchased(string value)
		{
			Value = value;
		}
		
		public string Value { get; private set; }
		public string Id { get { return "tattoo_perk_purchased"; } }
		public string TextValue { get { return Value; } }
	}
	
	
	public struct TattooSlotFilled : IAnalyticsEventAttribute
	{
		public TattooSlotFilled(int value)
		{
			Value = value;
		}
		
		public int Value { get; private set; }
		public string Id { get { return "tattoo_slot_filled"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	
	public struct FacebookActionSuccess : IAnalyticsEventAttribute
	{
		public FacebookActionSuccess(bool value)
		{
			Value = value;
		}

		public bool Value { get; private set; }
		public string Id { get { return "action_successful"; } }
		public string TextValue { get { return Value.ToString(); } }
	}
	
	public struct FacebookAcceptedLegalText : IAnalyticsEventAttribute
	{
		public FacebookAcceptedLegalText(bool value)
		{
			Value = value;
		}

		public bool Value { get; private set; }
		public string Id { get { return "accepted_legal_text"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct RecommendationItemType : IAnalyticsEventAttribute
	{
		public enum RecommendationType
		{
			Weapon,
			Attachment,
			AttackDojoItem,
			DefenseDojoItem,
			Vest
		}

		/// <summary>
		/// From here on the structs expose their data as public fields instead of private-set
		/// properties, so it can be reassigned after construction. Because each struct is a value
		/// type, assigning a field on a copy leaves the original unchanged.
		/// </summary>
		public RecommendationType Value;

		public RecommendationItemType(RecommendationType value)
		{
			Value = value;
		}

		public string Id { get { return "recommendation_item_type"; } }
		/// <summary>
		/// AttackDojoItem is reported as "AttackDojoItem"; a cast value that matches no member
		/// would be reported as its number instead.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct RecommendationMadePurchase : IAnalyticsEventAttribute
	{
		public bool Value;

		public RecommendationMadePurchase(bool value)
		{
			Value = value;
		}

		public string Id { get { return "recommendation_made_purchase"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct RecommendationItem : IAnalyticsEventAttribute
	{
		public string Value;

		public RecommendationItem(string value)
		{
			Value = value;
		}

		public string Id { get { return "recommendation_item"; } }
		/// <summary>
		/// The string is passed through unchanged; a null field is reported as null.
		/// </summary>
		public string TextValue { get { return Value; } }
	}

	public struct SlotCurrentAttempts : IAnalyticsEventAttribute
	{
		public int Value;

		public SlotCurrentAttempts(int value)
		{
			Value = value;
		}

		public string Id { get { return "slot_current_attempts"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct SlotConsecutivePlay : IAnalyticsEventAttribute
	{
		public int Value;

		public SlotConsecutivePlay(int value)
		{
			Value = value;
		}

		public string Id { get { return "slot_consecutive_play"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct SlotAverageTimeBetweenOpen : IAnalyticsEventAttribute
	{
		public float Value;
		
		public SlotAverageTimeBetweenOpen(float value)
		{
			Value = value;
		}
		
		public string Id { get { return "slot_average_time_between_open"; } }
		/// <summary>
		/// InvariantCulture fixes the decimal separator as a period, so 2.5 is reported as "2.5"
		/// even where the device culture writes "2,5". This struct holds a float, while its min and
		/// max counterparts hold doubles.
		/// </summary>
		public string TextValue { get { return Value.ToString(CultureInfo.InvariantCulture); } }
	}

	public struct SlotMinTimeBetweenOpen : IAnalyticsEventAttribute
	{
		public double Value;
		
		public SlotMinTimeBetweenOpen(double value)
		{
			Value = value;
		}
		
		public string Id { get { return "slot_min_time_between_open"; } }
		/// <summary>
		/// The double is formatted with the same invariant culture as the average, so the separator
		/// does not depend on the device.
		/// </summary>
		public string TextValue { get { return Value.ToString(CultureInfo.InvariantCulture); } }
	}

	public struct SlotMaxTimeBetweenOpen : IAnalyticsEventAttribute
	{
		public double Value;
		
		public SlotMaxTimeBetweenOpen(double value)
		{
			Value = value;
		}
		
		public string Id { get { return "slot_max_time_between_open"; } }
		public string TextValue { get { return Value.ToString(CultureInfo.InvariantCulture); } }
	}

	public struct SlotAverageTimeBetweenOpenWithMultiplier : IAnalyticsEventAttribute
	{
		public double Value;
		
		public SlotAverageTimeBetweenOpenWithMultiplier(double value)
		{
			Value = value;
		}
		
		public string Id { get { return "slot_average_time_between_open_with_multiplier"; } }
		public string TextValue { get { return Value.ToString(CultureInfo.InvariantCulture); } }
	}

	public struct SlotBoughtCashBeforeAttemptPurchase : IAnalyticsEventAttribute
	{
		public bool Value;

		public SlotBoughtCashBeforeAttemptPurchase(bool value)
		{
			Value = value;
		}

		public string Id { get { return "slot_bought_cash_before_attempt_purchase"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct SlotMinTimeBetweenOpenWithMultiplier : IAnalyticsEventAttribute
	{
		public double Value;
		
		public SlotMinTimeBetweenOpenWithMultiplier(double value)
		{
			Value = value;
		}
		
		public string Id { get { return "slot_min_time_between_open_with_multiplier"; } }
		public string TextValue { get { return Value.ToString(CultureInfo.InvariantCulture); } }
	}

	public struct SlotMaxTimeBetweenOpenWithMultiplier : IAnalyticsEventAttribute
	{
		public double Value;
		
		public SlotMaxTimeBetweenOpenWithMultiplier(double value)
		{
			Value = value;
		}
		
		public string Id { get { return "slot_max_time_between_open_with_multiplier"; } }
		public string TextValue { get { return Value.ToString(CultureInfo.InvariantCulture); } }
	}

	public struct SlotWinCombination : IAnalyticsEventAttribute
	{
		public int ReelA, ReelB, ReelC;
		
		/// <summary>
		/// The parameters share the field names, so this. is required; without it each parameter
		/// would be assigned to itself and the fields would stay 0.
		/// </summary>
		public SlotWinCombination(int ReelA, int ReelB, int ReelC)
		{
			this.ReelA = ReelA;
			this.ReelB = ReelB;
			this.ReelC = ReelC;
		}
		
		public string Id { get { return "slot_win_combination"; } }
		/// <summary>
		/// The reels are joined by single spaces in A, B, C order, so (3, 0, 7) gives "3 0 7".
		/// </summary>
		public string TextValue { get { return ReelA + " " + ReelB + " " + ReelC; } }
		
	}

	public struct SlotGoldWinAmount : IAnalyticsEventAttribute
	{
		public int Value;
		
		public SlotGoldWinAmount(int value)
		{
			Value = value;
		}
		
		public string Id { get { return "slot_gold_win_amount"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct SlotCashWinAmount : IAnalyticsEventAttribute
	{
		public int Value;
		
		public SlotCashWinAmount(int value)
		{
			Value = value;
		}
		
		public string Id { get { return "slot_cash_win_amount"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct SlotCashSpentAmount : IAnalyticsEventAttribute
	{
		public int Value;
		
		public SlotCashSpentAmount(int value)
		{
			Value = value;
		}
		
		public string Id { get { return "slot_cash_spent_amount"; } }
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct NoCharacterLoaded : IAnalyticsEventAttribute
	{
		public bool Value;
		
		public NoCharacterLoaded(bool value)
		{
			Value = value;
		}
		
		public string Id { get { return "no_character_loaded"; } }
		/// <summary>
		/// Reported as "True" or "False", like the other bool attributes.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}

	public struct NewStyleGameMode : IAnalyticsEventAttribute
	{
		/// <summary>
		/// Mode here is not GameMode.Mode, which is nested in GameMode and not in scope here; it
		/// resolves to an outside type that has a Story member.
		/// </summary>
		public Mode Value;
		public NewStyleGameMode(Mode value)
		{
			Value = value;
		}

		public string Id { get { return "game_mode"; } }
		/// <summary>
		/// Only Mode.Story maps to "Story". Every other Mode value, including any added later, is
		/// reported as "Challenge".
		/// </summary>
		public string TextValue { get { return Value == Mode.Story ? "Story" : "Challenge"; } }
	}
}
