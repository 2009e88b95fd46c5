/*
 * Holds A/B test values as resource id to attribute name to text, and turns them into typed
 * settings for the game. Each property reads one fixed resource and attribute pair from
 * AllAbTestData and yields null when the pair is missing or its text does not parse. The
 * UpdateWithAbTestValues overloads overwrite fields of value packs, shop items and floor rating
 * data in place, through ref helpers that leave a field alone when no value is found.
 * GetABTestDifferences swaps in a whole new data set and then raises AbTestDataChanged, while Init
 * resets the data to empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AnalyticsAttributes;

public class AbTestContainer
{
	/// <summary>
	/// Resource ids that the single-value settings below are looked up under.
	/// </summary>
	private const string CurrencyModifierUid = "CurrencyPurchaseModifier";
	private const string FloorTimeLimitModifierUid = "FloorTimeLimitModifier";
	private const string EnemyHealthModifierUid = "EnemyHealthModifier";
	private const string EnemyDamageModifierUid = "EnemyDamageModifier";
	private const string RevivePriceModifierUid = "RevivePriceModifier";
	/// <summary>
	/// Attribute name shared by the five modifier resources above, so each of them stores its value
	/// under "Modifier".
	/// </summary>
	const string ModifierAttribute = "Modifier";

	private const string StaminaDisabledUid = "StaminaDisabled";
	private const string StaminaDisabledAttribute = "IsStaminaDisabled";

	private const string StaminaTimeUid = "StaminaRegenTime";
	private const string StaminaTimeAttribute = "TimeInSeconds";

	private const string SlotAttemptPriceUid = "SlotAttemptPrice";
	private const string SlotAttemptPriceAttribute = "SlotPrice";

	private const string SlotHoursBetweenFreeAttemptsUid = "SlotHoursBetweenFreeAttempts";
	private const string SlotHoursBetweenFreeAttemptsAttribute = "SlotHours";

	private const string SlotFreeAttemptsAwardedUid = "SlotFreeAttemptsAwarded";
	private const string SlotFreeAttemptsAwardedAttribute = "SlotFreeAttempts";

	private const string SlotMultiplierStartValueUid = "SlotMultiplierStartValue";
	private const string SlotMultiplierStartValueAttribute = "MultiplierStartValue";

	private const string SlotMultiplierMaxValueUid = "SlotMultiplierMaxValue";
	private const string SlotMultiplierMaxValueAttribute = "MultiplierMaxValue";

	private const string SlotMultiplierIncreaseValueUid = "SlotMultiplierIncreaseValue";
	private const string SlotMultiplierIncreaseValueAttribute = "MultiplierIncreaseValue";

	private const string ArcadeStaminaDisabledUid = "ArcadeStaminaDisabled";
	private const string ArcadeStaminaDisabledAttribute = "IsArcadeStaminaDisabled";

	private const string ArcadeMoneyBaseValueUid = "ArcadeMoneyBagBaseValue";
	private const string ArcadeMoneyBaseValueAttribute = "MoneyBagBaseValue";

	private const string ArcadeMoneyCashIncreaseUid = "ArcadeMoneyCashIncrease";
	private const string ArcadeMoneyCashIncreaseAttribute = "MoneyCashIncrease";

    public AbTestContainer()
    {
        AllAbTestData = new AbTestDataDict();
    }

	/// <summary>
	/// Raised after GetABTestDifferences replaces the data, so listeners can re-read the properties
	/// and re-run UpdateWithAbTestValues.
	/// </summary>
	public event Action AbTestDataChanged;

    private SwrveComponent SwrveComponent { get; set; }
    
    private int? LastSeenAbId { get; set; }

    public AbTestDataDict AllAbTestData { get; private set; }

    public void Init(SwrveComponent swrveComponent)
    {
        SwrveComponent = swrveComponent;
        // Any data held before Init is dropped, so every getter returns null until new values
        // arrive.
        AllAbTestData = new AbTestDataDict();
    }

    public void Refresh()
    {
        if (SwrveComponent == null)
            return;
    }

    void GetABTestDifferences(Dictionary<string, Dictionary<string, string>> newValues, Dictionary<string, Dictionary<string, string>> oldValues, string userResourcesRaw)
    {
        // Only newValues is used: the previous data set is replaced as a whole rather than merged,
        // and oldValues and userResourcesRaw are not read.
        AllAbTestData = new AbTestDataDict(newValues);

		// The event field is null when nobody has subscribed, hence the check before invoking.
		if (AbTestDataChanged != null)
			AbTestDataChanged();
    }

    public double? CurrencyPurchaseModifier
    {
        get { return AllAbTestData.GetAsDouble(CurrencyModifierUid, ModifierAttribute); }
    }

    public bool? IsStaminaDisabled
    {
        get { return AllAbTestData.GetAsBool(StaminaDisabledUid, StaminaDisabledAttribute);}
    }

	public double? StaminaRegenTime
	{
		get { return AllAbTestData.GetAsDouble(StaminaTimeUid, StaminaTimeAttribute); }
	}

    public double? FloorTimeLimitModifier
    {
        get { return AllAbTestData.GetAsDouble(FloorTimeLimitModifierUid, ModifierAttribute); }
    }

    /// <summary>
    /// Looks up the floor's "timeToComplete" under the floor id text, as UpdateWithAbTestValues
    /// does for districts. The value starts at 0, so a missing, unparsable, zero or negative entry
    /// all give null; "90" gives 90 and "-5" gives null.
    /// </summary>
    public int? GetFloorTimeLimit(int district, int tower, int floor)
    {
        FloorId floorId = new FloorId(district, tower, floor, false);
        const string timeToCompleteAttribute = "timeToComplete";
        int timeInSeconds = 0;
        SetAbTestIntValue(floorId.TextValue, timeToCompleteAttribute, ref timeInSeconds);

        if (timeInSeconds <= 0)
            return null;

        return timeInSeconds;
    }

    public double? EnemyHealthModifier
    {
        get { return AllAbTestData.GetAsDouble(EnemyHealthModifierUid, ModifierAttribute); }
    }
    public double? EnemyDamageModifier
    {
        get { return AllAbTestData.GetAsDouble(EnemyDamageModifierUid, ModifierAttribute); }
    }

    public int? RevivePriceModifier
    {
        get { return AllAbTestData.GetAsInt(RevivePriceModifierUid, ModifierAttribute); }
    }

	public int? SlotAttemptPriceModifier
	{
		get { return AllAbTestData.GetAsInt(SlotAttemptPriceUid, SlotAttemptPriceAttribute); }
	}

	public int? SlotHoursBetweenFreeAttemptsModifier
	{
		get { return AllAbTestData.GetAsInt(SlotHoursBetweenFreeAttemptsUid, SlotHoursBetweenFreeAttemptsAttribute); }
	}

	public int? SlotFreeAttemptsAwardedModifier
	{
		get { return AllAbTestData.GetAsInt(SlotFreeAttemptsAwardedUid, SlotFreeAttemptsAwardedAttribute); }
	}

	public float? SlotMultiplierStartValueModifier
	{
		get { return AllAbTestData.GetAsFloat(SlotMultiplierStartValueUid, SlotMultiplierStartValueAttribute); }
	}

	public float? SlotMultiplierMaxValueModifier
	{
		get { return AllAbTestData.GetAsFloat(SlotMultiplierMaxValueUid, SlotMultiplierMaxValueAttribute); }
	}

	public int? SlotMultiplierIncreaseValueModifier
	{
		get { return AllAbTestData.GetAsInt(SlotMultiplierIncreaseValueUid, SlotMultiplierIncreaseValueAttribute); }
	}

	public bool? IsArcadeStaminaDisabled
	{
		get { return AllAbTestData.GetAsBool(ArcadeStaminaDisabledUid, ArcadeStaminaDisabledAttribute); }
	}

	public float? ArcadeCashBagBaseValueMultiplier
	{
		get { return AllAbTestData.GetAsFloat(ArcadeMoneyBaseValueUid, ArcadeMoneyBaseValueAttribute); }
	}

	public int? ArcadeCashBagIncreaseModifier
	{
		get { return AllAbTestData.GetAsInt(ArcadeMoneyCashIncreaseUid, ArcadeMoneyCashIncreaseAttribute); }
	}

	/// <summary>
	/// Each helper overwrites its field only when the test supplies a value, so untested fields
	/// keep their configured defaults.
	/// </summary>
	public void UpdateWithAbTestValues (ValuePack valuePack)
	{
		SetAbTestStringValue(valuePack.SwrveID, "Price", ref valuePack.Price);
		// currencyType goes through the enum helper, which ignores names that are not CurrencyType
		// members.
		SetAbTestCurrencyTypeValue(valuePack.SwrveID, "currencyType", ref valuePack.currencyType);
		SetAbTestIntValue(valuePack.SwrveID, "StarPrice", ref valuePack.StarPrice);
	}
	
	public void UpdateWithAbTestValues (CustomisationMgr.ShopItem shopItem)
	{
		// Prices and the XP bonus are keyed by the item's swrveID, and each field has its own
		// attribute name.
		SetAbTestIntValue(shopItem.swrveID, "goldPrice", ref shopItem.goldPrice);
		SetAbTestIntValue(shopItem.swrveID, "coinPrice", ref shopItem.coinPrice);
		SetAbTestIntValue(shopItem.swrveID, "starPrice", ref shopItem.starPrice);
		SetAbTestFloatValue(shopItem.swrveID, "purchaseXPBonus", ref shopItem.purchaseXPBonus);
	}

	public void UpdateWithAbTestValues (CustomisationMgr.WeaponShopItem weaponShopItem)
	{
		// The cast makes overload resolution pick the ShopItem version, which updates the shared
		// price fields. Without it the call would resolve to this same method and recurse without
		// end.
		UpdateWithAbTestValues((CustomisationMgr.ShopItem)weaponShopItem);
		// The stats use dotted names such as "stats.firePower" as flat attribute keys in the
		// item's entry.
		SetAbTestIntValue(weaponShopItem.swrveID, "stats.firePower", ref weaponShopItem.stats.firePower);
		SetAbTestIntValue(weaponShopItem.swrveID, "stats.tagCount", ref weaponShopItem.stats.tagCount);
		SetAbTestIntValue(weaponShopItem.swrveID, "stats.cooldownSeconds", ref weaponShopItem.stats.cooldownSeconds);
		SetAbTestIntValue(weaponShopItem.swrveID, "stats.maxClip", ref weaponShopItem.stats.maxClip);

		// Attachments and patterns are cast the same way, so only their shop fields are updated,
		// each under its own swrveID.
		foreach (var attachment in weaponShopItem.attachments)
			UpdateWithAbTestValues((CustomisationMgr.ShopItem)attachment);

		foreach (var pattern in weaponShopItem.patterns)
			UpdateWithAbTestValues((CustomisationMgr.ShopItem)pattern);
	}

	
	/// <summary>
	/// A null result means the resource or attribute is absent, and the caller's string stays
	/// unchanged.
	/// </summary>
	void SetAbTestStringValue(string itemId, string attribute, ref string strVar)
	{
		var ret = AllAbTestData.GetAsString(itemId, attribute);
		if (ret != null)
			strVar = ret;
	}

	/// <summary>
	/// Walks every floor of every tower of every district and keys each one by FloorId text, the
	/// same key that GetFloorTimeLimit uses.
	/// </summary>
	public void UpdateWithAbTestValues (IEnumerable<CustomisationMgr.DistrictRatingData> districts)
	{
		foreach (var district in districts)
		{
			foreach (var tower in district.towerRatingDatas)
			{
                foreach (var floor in tower.floorRatingDatas)
				{
					FloorId floorId = new FloorId(district.districtNumber, tower.towerNumber, floor.floorNumber, false);
					SetAbTestFloatValue(floorId.TextValue, "greatTimeCutoff", ref floor.greatTimeCutoff);
					SetAbTestIntValue(floorId.TextValue, "floorCompleteXP", ref floor.floorCompleteXP);
				}
			}
		}
	}
	
	/// <summary>
	/// Text that is not an integer is treated like a missing value, leaving intVar unchanged.
	/// </summary>
	void SetAbTestIntValue(string itemId, string attribute, ref int intVar)
	{
		var ret = AllAbTestData.GetAsInt(itemId, attribute);
		if (ret != null)
			intVar = ret.Value;
	}

	/// <summary>
	/// Parsed with the invariant culture, so "1.5" works on any device locale; text that fails to
	/// parse leaves floatVar unchanged.
	/// </summary>
	void SetAbTestFloatValue(string itemId, string attribute, ref float floatVar)
	{
		var ret = AllAbTestData.GetAsFloat(itemId, attribute);
		if (ret != null)
			floatVar = ret.Value;
	}

	/// <summary>
	/// The parse ignores case, so "gold" and "Gold" both match a member named Gold. Enum.Parse also
	/// accepts numeric text.
	/// </summary>
	void SetAbTestCurrencyTypeValue(string itemId, string attribute, ref CurrencyType enumVar)
	{
		string strVar = AllAbTestData.GetAsString(itemId, attribute);
		
		if (strVar == null)
			return;
		
		try
		{
			// Text that names no member makes Enum.Parse throw, and the empty catch keeps the
			// previous value.
			enumVar = (CurrencyType)System.Enum.Parse(typeof(CurrencyType),strVar,true);
		}
		catch
		{
		}
	}
}
