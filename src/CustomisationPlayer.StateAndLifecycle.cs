using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CustomisationPlayer : MonoBehaviour
{
	/// <summary>
	/// PlayerFacebookState reads the same key for the Facebook history of old saves.
	/// </summary>
	private const string CustomisationPlayerPrefKey = "CustomisationState";

	/// <summary>
	/// Key of the save's Triple DES encryption (see SaveLoadEncryption).
	/// </summary>
	private const string c_superSecretKey = "CustomisationState.SaveKey";

	/// <summary>
	/// The version BuildSaveString writes and Load_V13 reads.
	/// </summary>
	private const int c_currentHighestVersion = 13;

	/// <summary>
	/// Saves older than this wrote an extra token per worn item and still owe the vest refund.
	/// </summary>
	private const int c_equippedItemDataNarrowVersion = 12;

	/// <summary>
	/// Ammo perks naming this weapon refill whichever weapon is equipped.
	/// </summary>
	private const string AnyWeaponKey = "WEAPON";

	private const string DefaultVestMeshName = "sk_Backpack_Default";

	private static CustomisationPlayer s_persistentInstance;

	public CharacterNameContainer characterNames;

	private CharacterDataEquipmentSetContainer equipmentSetContainer = new CharacterDataEquipmentSetContainer();
	private CustomisationMgr customisationMgr;
	private CustomCharacterAssembler frontendCharacter;
	private PlayerXPState playerXPState;
	private DojoSkills dojoSkills = new DojoSkills();
	private EndlessSaveData endlessSaveData = new EndlessSaveData();
	private ReimbursementSaveData reimbursementSaveData = new ReimbursementSaveData();
	private FrontendPerkDiscountContainer perkDiscountContainer = new FrontendPerkDiscountContainer();
	private FrontendDiscountContainer boostDiscountContainer = new FrontendDiscountContainer();

	private int currentCoins;
	private int currentGold;
	private RateMyAppStatus playerAppRateState;
	private int validReceipts;
	private int invalidReceipts;
	private int failedReceipts;
	private int m_WeaponUsesThisLevel;

	private bool isSaveDirty;
	private bool isCharacterModelDirty;
	private bool isLevelHealthLocked;
	private bool hasCompletedFirstTwentyMinutes;
	private bool hasUsedVendingMachines;
	private bool oneTimeInit;
	private bool upgradesUpdated;
	private bool weaponUsedLastLevel;
	private bool weaponPurchasedSinceLastLevel;
	private bool upgradePurchasedSinceLastLevel;

	private List<IUpgrade> permanentUpgrades = new List<IUpgrade>();
	private List<TemporaryUpgrade> temporaryUpgrades = new List<TemporaryUpgrade>();
	private List<TimeBasedUpgrade> timeBasedUpgrades = new List<TimeBasedUpgrade>();
	/// <summary>
	/// The upgrades active in the current level, filled by DoPerksLoadout; temporary entries are the
	/// same objects as in temporaryUpgrades.
	/// </summary>
	private List<Upgrade> temporaryUpgradeLoadout = new List<Upgrade>();
	private List<string> foundUpgrades = new List<string>();
	private Dictionary<int, bool> valuePacksBought = new Dictionary<int, bool>();

	private List<OwnedWeapon> ownedWeapons
	{
		get { return equipmentSetContainer.GetCurrentModeEquipmentSet().ownedWeapons; }
	}

	private EquippedWeapon equippedWeapon
	{
		get { return equipmentSetContainer.GetCurrentModeEquipmentSet().equippedWeapon; }
	}

	private List<WeaponCooldown> weaponCooldowns
	{
		get { return equipmentSetContainer.GetCurrentModeEquipmentSet().weaponCooldowns; }
	}

	private List<OwnedGearItem> ownedClothing
	{
		get { return equipmentSetContainer.GetCurrentModeEquipmentSet().ownedClothing; }
	}

	private List<OwnedGearItem> ownedAccessories
	{
		get { return equipmentSetContainer.GetCurrentModeEquipmentSet().ownedAccessories; }
	}

	public List<OwnedTattooItem> ownedTattoos
	{
		get { return equipmentSetContainer.GetCurrentModeEquipmentSet().ownedTattoos; }
	}

	private List<EquippedThing> equippedClothing
	{
		get { return equipmentSetContainer.GetCurrentModeEquipmentSet().equippedClothing; }
	}

	private List<EquippedThing> equippedAccessories
	{
		get { return equipmentSetContainer.GetCurrentModeEquipmentSet().equippedAccessories; }
	}

	private List<EquippedThing> equippedTattoos
	{
		get { return equipmentSetContainer.GetCurrentModeEquipmentSet().equippedTattoos; }
	}

	/// <summary>
	/// True once the saved profile has been read.
	/// </summary>
	public bool IsLoaded { get; private set; }

	public bool HasCompletedFirstTwentyMinutes
	{
		get { return hasCompletedFirstTwentyMinutes; }
	}

	public int ValidReceipts
	{
		get { return validReceipts; }
	}

	public int InvalidReceipts
	{
		get { return invalidReceipts; }
	}

	public int FailedReceipts
	{
		get { return failedReceipts; }
	}

	/// <summary>
	/// Setting a new best also records the previous best and restarts the time and session counts
	/// since a best was reached.
	/// </summary>
	public int EndlessHighestLevel
	{
		get { return endlessSaveData.HighestWaveReached; }
		set
		{
			endlessSaveData.RegisterHighestWaveReached(value);
			isSaveDirty = true;
		}
	}

	public int HighestEndlessRank
	{
		get { return endlessSaveData.HighestRank; }
		set
		{
			endlessSaveData.RegisterHighestRank(value);
			isSaveDirty = true;
		}
	}

	public int WeeklyEndlessHighestWaveReached
	{
		get { return endlessSaveData.WeeklyHighestWaveReached; }
	}

	public int LastHighestWaveReached
	{
		get { return endlessSaveData.LastHighestWaveReached; }
	}

	public DateTime TimeHighestWaveReached
	{
		get { return endlessSaveData.TimeHighestWaveReached; }
	}

	public int SessionsSinceHighestWaveReached
	{
		get { return endlessSaveData.SessionsSinceHighestWaveReached; }
	}

	public DateTime TimeLastEndlessPerkBought
	{
		get { return endlessSaveData.TimeLastEndlessPerkBought; }
	}

	public int SessionsSinceLastEndlessPerkBought
	{
		get { return endlessSaveData.SessionsSinceLastEndlessPerkBought; }
	}

	public DateTime LastEndlessPlayTime
	{
		get { return endlessSaveData.LastEndlessPlayTime; }
	}

	public int ReimbursementOutstandingCoins
	{
		get { return reimbursementSaveData.CoinsOutstanding; }
	}

	public int ReimbursementOutstandingGold
	{
		get { return reimbursementSaveData.GoldOutstanding; }
	}

	/// <summary>
	/// The profile object kept across scene loads: the first CustomisationPlayer to wake. Returns
	/// null while there is none.
	/// </summary>
	public static CustomisationPlayer GetPersistentInstance()
	{
		if (s_persistentInstance == null)
		{
			s_persistentInstance = FindObjectOfType(typeof(CustomisationPlayer)) as CustomisationPlayer;
		}
		return s_persistentInstance;
	}

	/// <summary>
	/// The first instance is kept across scene loads and loads the profile as soon as the shop
	/// catalogue exists; a copy brought in by reloading a scene destroys itself.
	/// </summary>
	private void Awake()
	{
		if (s_persistentInstance != null && s_persistentInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		s_persistentInstance = this;
		DontDestroyOnLoad(gameObject);

		if (CustomisationMgr.GetFromCustomisationCentral() != null)
		{
			Init();
		}
		else
		{
			CustomisationMgr.AddCustomisationLoadedListener(OnCustomisationLoaded);
		}
	}

	private void Start()
	{
		if (s_persistentInstance != this)
		{
			return;
		}
		TriggerModeSwitch();
	}

	/// <summary>
	/// Nothing is ticked or saved before the profile has been read, so an unread save is never
	/// overwritten.
	/// </summary>
	private void Update()
	{
		if (!IsLoaded)
		{
			return;
		}

		ReduceCooldownOnAllWeapons();
		ReduceAllCountdownUpgrades();
		RemoveExpiredUpgrades();

		if (isSaveDirty)
		{
			Save();
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused && IsLoaded)
		{
			Save();
		}
	}

	private void OnApplicationQuit()
	{
		if (IsLoaded)
		{
			Save();
		}
	}

	private void OnDestroy()
	{
		CustomisationMgr.RemoveCustomisationLoadedListener(OnCustomisationLoaded);
		if (s_persistentInstance == this)
		{
			s_persistentInstance = null;
		}
	}

	private void OnCustomisationLoaded()
	{
		CustomisationMgr.RemoveCustomisationLoadedListener(OnCustomisationLoaded);
		Init();
	}

	/// <summary>
	/// Reads the saved profile once; the XP table comes from the catalogue, so nothing is read
	/// while it is missing.
	/// </summary>
	private void Init()
	{
		if (IsLoaded)
		{
			return;
		}
		customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		if (customisationMgr == null)
		{
			return;
		}
		playerXPState = new PlayerXPState(customisationMgr.xpToLevelTable);
		Load();
		SanityCheckAmmo();
		IsLoaded = true;
	}

	/// <summary>
	/// Creates the character and weapon model managers if no scene brought them; they keep
	/// themselves across scene loads.
	/// </summary>
	private void BuildCharacterManagers()
	{
		if (CustomCharacterManager.Instance == null)
		{
			new GameObject("CustomCharacterManager").AddComponent<CustomCharacterManager>();
		}
		if (CustomWeaponManager.Instance == null)
		{
			new GameObject("CustomWeaponManager").AddComponent<CustomWeaponManager>();
		}
	}

	/// <summary>
	/// The saved equipment serves the Story mode. Any other mode starts from a fresh set dressed
	/// with that mode's default player configuration.
	/// </summary>
	private void BuildCurrentEquipmentSet()
	{
		equipmentSetContainer.ResetCurrentModeEquipmentSet();
		if (equipmentSetContainer.GetCurrentModeEquipmentSet() == equipmentSetContainer.GetAuthoritativeEquipmentSet())
		{
			return;
		}

		DefaultPlayerConfiguration defConfig = characterNames.GetDefaultPlayerConfiguration();
		if (defConfig == null)
		{
			return;
		}

		EquipConfiguredGearItem(GearType.Clothing, defConfig.Vest);
		EquipConfiguredGearItem(GearType.Tattoos, defConfig.Tattoo);
		EquipConfiguredGearItem(GearType.Accessories, defConfig.Accessory);

		if (!string.IsNullOrEmpty(defConfig.WeaponTag))
		{
			AcceptWeaponLevel(defConfig.WeaponTag, defConfig.WeaponLevel, defConfig.WeaponPattern, false);
			if (defConfig.WeaponAttachments != null)
			{
				foreach (string attachmentTag in defConfig.WeaponAttachments)
				{
					AcceptWeaponAttachment(defConfig.WeaponTag, defConfig.WeaponLevel, attachmentTag);
					EquipWeaponAttachment(defConfig.WeaponTag, defConfig.WeaponLevel, attachmentTag);
				}
			}
		}
	}

	private void EquipConfiguredGearItem(GearType gear, string uniqueTag)
	{
		CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral();
		if (customisationCentral == null || string.IsNullOrEmpty(uniqueTag))
		{
			return;
		}

		CustomisationMgr.GearItem gearItem;
		if (customisationCentral.FindGearItem(gear, uniqueTag, out gearItem))
		{
			if (gear == GearType.Tattoos)
			{
				AcceptBoughtTattoo(gearItem.partTag, gearItem.uniqueTag, gearItem.maxSlots, gearItem.defaultPerks);
			}
			else
			{
				AcceptBoughtGear(gearItem.uniqueTag, gear, gearItem.partTag, gearItem.durability, gearItem.shieldProtection);
			}
		}
	}

	public int GetCurrentCoins()
	{
		return currentCoins;
	}

	public int GetCurrentGold()
	{
		return currentGold;
	}

	public void AddCoinEarned(int coin)
	{
		AddCoin(coin);
		NotifyChallengeMode(coin);
	}

	public void AddGoldEarned(int gold)
	{
		AddGold(gold);
		AnalyticsSubmitter.Instance.SubmitGoldEarned(gold);
	}

	/// <summary>
	/// The gold counterpart of AddCoinBought: the gold is added and saved before the analytics
	/// events are sent.
	/// </summary>
	public void AddGoldBought(int gold, float localCost, string goldID)
	{
		AddGold(gold);
		Save();
		string campaignID = "Google";
		AnalyticsSubmitter.IAPPurchaseID++;
		AnalyticsSubmitter.ConvertedGoldID = AnalyticsSubmitter.IAPPurchaseID;
		DateTime now = DateTime.Now;
		int timeOfDayHoursLocalTime = now.Hour;
		int timeOfDayMinutesLocalTime = now.Minute;
		AnalyticsSubmitter.Instance.Submit(new PurchasedGoldAnyAnalyticsEvent(new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.GoldPurchasedID(goldID), new AnalyticsAttributes.PlayerLevel(GetCurrentLevel()), new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1), new AnalyticsAttributes.TimeOfDay(timeOfDayHoursLocalTime, timeOfDayMinutesLocalTime), AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime, new AnalyticsAttributes.IAPPurchaseID(AnalyticsSubmitter.IAPPurchaseID), new AnalyticsAttributes.ConvertedGUID(AnalyticsSubmitter.ConvertedGoldID), new AnalyticsAttributes.TotalCurrentCurrency(GetCurrentGold())));
		AnalyticsSubmitter.Instance.Submit(new PurchasedGoldAnalyticsEvent(goldID, new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.GoldPurchased(gold), new AnalyticsAttributes.PlayerLevel(GetCurrentLevel()), new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1), new AnalyticsAttributes.TimeOfDay(timeOfDayHoursLocalTime, timeOfDayMinutesLocalTime), AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime, new AnalyticsAttributes.IAPPurchaseID(AnalyticsSubmitter.IAPPurchaseID), new AnalyticsAttributes.PaymentProvider(campaignID), new AnalyticsAttributes.LocalCurrency(LocaleManager.CurrentRegion.CurrencySymbol), new AnalyticsAttributes.LocalCost(localCost)));
	}

	private void AddGold(int gold)
	{
		currentGold += gold;
		isSaveDirty = true;
	}

	public RateMyAppStatus GetPlayerAppRateState()
	{
		return playerAppRateState;
	}

	public void SetPlayerAppRateState(RateMyAppStatus status)
	{
		playerAppRateState = status;
		isSaveDirty = true;
	}

	public void SetHasUsedVendingMachines(bool used)
	{
		hasUsedVendingMachines = used;
	}

	public bool GetValuePackBought(int packIndex)
	{
		bool bought;
		return valuePacksBought.TryGetValue(packIndex, out bought) && bought;
	}

	public void SetValuePackBought(int packIndex, bool bought)
	{
		valuePacksBought[packIndex] = bought;
		isSaveDirty = true;
	}

	public List<OwnedTattooItem> GetAllOwnedTattoos()
	{
		return ownedTattoos;
	}

	/// <summary>
	/// Clamps the uses of every owned weapon level to its clip size, which the equipped tattoo can
	/// lower; unlimited (negative) uses are left alone.
	/// </summary>
	public void SanityCheckAmmo()
	{
		int ammoPoolModifier = GetAmmoPoolModifier();
		foreach (OwnedWeapon weapon in ownedWeapons)
		{
			foreach (OwnedWeaponLevel level in weapon.levels)
			{
				if (level.weaponType == null)
				{
					continue;
				}
				int maxClip = GetOwnedWeaponStats(level).maxClip + ammoPoolModifier;
				if (level.usesLeft > maxClip)
				{
					level.usesLeft = maxClip;
					isSaveDirty = true;
				}
			}
		}
	}

	/// <summary>
	/// Gives the multiplier or modifier value the upgrade bought as this consumable would have, or 0
	/// for other kinds of upgrade.
	/// </summary>
	public float GetUpgradeModifier(CustomisationMgr.ConsumedEffect groupEffect, CustomisationMgr.ConsumableType consumableType)
	{
		IUpgrade upgrade = Translate(groupEffect, consumableType);
		MultiplierUpgrade multiplierUpgrade = upgrade as MultiplierUpgrade;
		if (multiplierUpgrade != null)
		{
			return multiplierUpgrade.multiplier;
		}
		ModifierUpgrade modifierUpgrade = upgrade as ModifierUpgrade;
		if (modifierUpgrade != null)
		{
			return modifierUpgrade.modifier;
		}
		return 0f;
	}

	public float GetTattooCashMultiplier()
	{
		return GetStatsMultiplier(MultiplierToWhat.TattooCash);
	}

	/// <summary>
	/// On success the icon of the active tattoo cash bonus is given out.
	/// </summary>
	public bool HasTattooBuff(out string hudIconName)
	{
		return HasMultiplierBuff(MultiplierToWhat.TattooCash, out hudIconName);
	}

	/// <summary>
	/// On success the icon of the active cash bonus is given out.
	/// </summary>
	public bool HasTotalCashBuff(out string hudIconName)
	{
		return HasMultiplierBuff(MultiplierToWhat.Cash, out hudIconName);
	}

	private bool HasMultiplierBuff(MultiplierToWhat multipliedStat, out string hudIconName)
	{
		foreach (Upgrade upgrade in temporaryUpgradeLoadout)
		{
			MultiplierUpgrade multiplierUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (multiplierUpgrade != null && multiplierUpgrade.toWhat == multipliedStat && IsValidMultiplier(multiplierUpgrade.multiplier))
			{
				hudIconName = multiplierUpgrade.GetHudIconName();
				return true;
			}
		}
		foreach (TimeBasedUpgrade upgrade in timeBasedUpgrades)
		{
			MultiplierUpgrade multiplierUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if (multiplierUpgrade != null && multiplierUpgrade.toWhat == multipliedStat && IsValidMultiplier(multiplierUpgrade.multiplier))
			{
				hudIconName = multiplierUpgrade.GetHudIconName();
				return true;
			}
		}
		hudIconName = string.Empty;
		return false;
	}

	/// <summary>
	/// Gives the XP and cash multipliers of the floor just played, then counts that floor off the
	/// temporary upgrades.
	/// </summary>
	public void AwardingFloorBonuses(out float xpMultiplier, out float cashMultiplier)
	{
		xpMultiplier = GetStatsMultiplier(MultiplierToWhat.XP);
		cashMultiplier = GetStatsMultiplier(MultiplierToWhat.Cash);
		ResolveTemporaryUpgrades();
	}

	/// <summary>
	/// Builds the loadout of a level: every permanent and temporary upgrade available in its mode.
	/// Wave-limited upgrades count down on the level's completed waves.
	/// </summary>
	public void DoPerksLoadout(LevelType levelType)
	{
		UpgradeBase.Mode mode = (levelType == LevelType.Endless) ? UpgradeBase.Mode.Endless : UpgradeBase.Mode.Tower;

		temporaryUpgradeLoadout.Clear();
		foreach (IUpgrade permanentUpgrade in permanentUpgrades)
		{
			BaseUpgrade upgrade = permanentUpgrade as BaseUpgrade;
			if (upgrade != null && IsAvailableInMode(upgrade, mode))
			{
				temporaryUpgradeLoadout.Add(new Upgrade { upgrade = upgrade });
			}
		}
		foreach (TemporaryUpgrade temporaryUpgrade in temporaryUpgrades)
		{
			if (temporaryUpgrade.upgrade != null && IsAvailableInMode(temporaryUpgrade.upgrade, mode))
			{
				temporaryUpgradeLoadout.Add(temporaryUpgrade);
			}
		}
		upgradesUpdated = true;

		LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;
		if (levelManager != null)
		{
			levelManager.WaveCompleted -= ReduceWaveLimitedUpgrades;
			levelManager.WaveCompleted += ReduceWaveLimitedUpgrades;
		}
	}

	private static bool IsAvailableInMode(BaseUpgrade upgrade, UpgradeBase.Mode mode)
	{
		return upgrade.ModeAvailable == UpgradeBase.Mode.Both || upgrade.ModeAvailable == mode;
	}

	/// <summary>
	/// Ends a level for the loadout's temporary upgrades: floor-limited ones lose a floor, and
	/// those used up, spent use-limited ones and running countdowns are removed.
	/// </summary>
	public void ResolveTemporaryUpgrades()
	{
		List<TemporaryUpgrade> finished = new List<TemporaryUpgrade>();
		foreach (Upgrade upgrade in temporaryUpgradeLoadout)
		{
			TemporaryUpgrade temporaryUpgrade = upgrade as TemporaryUpgrade;
			if (temporaryUpgrade == null)
			{
				continue;
			}
			if (temporaryUpgrade is CountdownUpgrade)
			{
				finished.Add(temporaryUpgrade);
			}
			else if (temporaryUpgrade.howLimited == TemporaryUpgrade.LimitedBy.Floors && temporaryUpgrade.numOfLimit > 0)
			{
				temporaryUpgrade.numOfLimit--;
				if (temporaryUpgrade.numOfLimit == 0)
				{
					finished.Add(temporaryUpgrade);
				}
			}
			else if (temporaryUpgrade.howLimited == TemporaryUpgrade.LimitedBy.Uses && temporaryUpgrade.numOfLimit <= 0)
			{
				finished.Add(temporaryUpgrade);
			}
		}

		foreach (TemporaryUpgrade temporaryUpgrade in finished)
		{
			temporaryUpgrades.Remove(temporaryUpgrade);
			temporaryUpgradeLoadout.Remove(temporaryUpgrade);
		}

		upgradesUpdated = true;
		isSaveDirty = true;
		Save();
	}

	private void ReduceWaveLimitedUpgrades()
	{
		List<TemporaryUpgrade> finished = new List<TemporaryUpgrade>();
		foreach (Upgrade upgrade in temporaryUpgradeLoadout)
		{
			TemporaryUpgrade temporaryUpgrade = upgrade as TemporaryUpgrade;
			if (temporaryUpgrade != null && temporaryUpgrade.howLimited == TemporaryUpgrade.LimitedBy.Waves)
			{
				temporaryUpgrade.numOfLimit--;
				if (temporaryUpgrade.numOfLimit <= 0)
				{
					finished.Add(temporaryUpgrade);
				}
				upgradesUpdated = true;
				isSaveDirty = true;
			}
		}

		foreach (TemporaryUpgrade temporaryUpgrade in finished)
		{
			temporaryUpgrades.Remove(temporaryUpgrade);
			temporaryUpgradeLoadout.Remove(temporaryUpgrade);
		}
	}

	/// <summary>
	/// Timed upgrades and tattoo perks are dropped once their expiry time has passed.
	/// </summary>
	private void RemoveExpiredUpgrades()
	{
		DateTime now = DateTime.UtcNow;
		if (timeBasedUpgrades.RemoveAll(timeBased => timeBased.expireTime <= now) > 0)
		{
			upgradesUpdated = true;
			isSaveDirty = true;
		}

		foreach (OwnedTattooItem tattoo in ownedTattoos)
		{
			if (tattoo.Upgrades == null)
			{
				continue;
			}
			for (int i = 0; i < tattoo.Upgrades.Length; i++)
			{
				if (tattoo.Upgrades[i] != null && tattoo.Upgrades[i].expireTime <= now)
				{
					tattoo.Upgrades[i] = null;
					SanityCheckAmmo();
					upgradesUpdated = true;
					isSaveDirty = true;
				}
			}
		}
	}

	/// <summary>
	/// A newly bought endless perk replaces the other levels of its perk group.
	/// </summary>
	private void ResolveEndlessUpgrade(CustomisationMgr.ConsumedEffect groupEffect, CustomisationMgr.ConsumableType originalType)
	{
		CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.ConsumableType consumableType;
		CustomisationMgr.ConsumableGroup consumableGroup;
		if (customisationCentral == null || !customisationCentral.FindConsumableTypeAndGroup(originalType.uniqueTag, out consumableType, out consumableGroup))
		{
			return;
		}

		foreach (CustomisationMgr.ConsumableType otherLevel in consumableGroup.consumables)
		{
			if (otherLevel.uniqueTag == originalType.uniqueTag)
			{
				continue;
			}
			IUpgrade otherUpgrade = Translate(groupEffect, otherLevel);
			if (otherUpgrade == null)
			{
				continue;
			}
			IsTheUpgrade isTheUpgrade = new IsTheUpgrade(otherUpgrade);
			temporaryUpgrades.RemoveAll(new Predicate<TemporaryUpgrade>(isTheUpgrade.PredicateTemporary));
			temporaryUpgradeLoadout.RemoveAll(upgrade => upgrade is TemporaryUpgrade && isTheUpgrade.PredicateTemporary((TemporaryUpgrade)upgrade));
		}
		upgradesUpdated = true;
		isSaveDirty = true;
	}

	public void RemoveTemporaryUpgrade(TemporaryUpgrade upgrade)
	{
		temporaryUpgrades.Remove(upgrade);
		temporaryUpgradeLoadout.Remove(upgrade);
		upgradesUpdated = true;
		isSaveDirty = true;
	}

	public void RemoveFoundUpgrade(string uniqueTag)
	{
		foundUpgrades.Remove(uniqueTag);
		isSaveDirty = true;
	}

	/// <summary>
	/// Pays out the refunds worked out at load, removes the refunded perks and records that the
	/// endless, tattoo perk and endless progress refunds have been given.
	/// </summary>
	public void DoReimbursement()
	{
		reimbursementSaveData.ApplyEndlessPerkRemove(this);
		reimbursementSaveData.ApplyTattooPerkRemove(this);
		reimbursementSaveData.ApplyOutstandingReimbursements(this);
		reimbursementSaveData.SetHasRecievedEndlessPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessTattooPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessProgressReimbursement();
		upgradesUpdated = true;
		isSaveDirty = true;
		Save();
	}

	public bool IsWeeklyEndlessDataValid()
	{
		return endlessSaveData.IsWeeklyDataStillValid();
	}

	public void RegisterWeeklyEndlessData(int waveReached, int enemiesKilled, int perksUsed)
	{
		endlessSaveData.RegisterWeeklyData(waveReached, enemiesKilled, perksUsed);
		isSaveDirty = true;
	}
}
