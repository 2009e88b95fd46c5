using HutongGames.PlayMaker;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using Debug = UnityEngine.Debug;
#if UNITY_EDITOR
using UnityEditor;
#endif

using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Generic Analytics submitter for recording individual events.
/// This class sits between the main project and the specific analytics submission providers.
/// </summary>
public class AnalyticsSubmitter : MonoBehaviour
{
    /// <summary>
    /// Specific predicate delegate used to filter the named event list.
    /// </summary>
    public delegate bool AnalyticsSolutionProviderPredicate(IAnalyticsSolutionProvider provider);

    public interface IDateTimeProxy
    {
        int SecondsSinceStartup { get; }
        DateTime Now { get; }
        DateTime UtcNow { get; }
    }

    public interface IPersistentStorageProxy
    {
        int SessionID { get; set; }
        bool SessionStarted { get; set; }
        int PurchaseID { get; set; }
        int IAPPurchaseID { get; set; }
        int ConvertedGoldID { get; set; }
        int ConvertedCashID { get; set; }
        int ConvertedPurchaseOffset { get; set; }
        int LastCompletedDistrict { get; set; }
        int LastCompletedTower { get; set; }
        int LastCompletedFloor { get; set; }
        int LatestCompletedDistrict { get; set; }
        int LatestCompletedTower { get; set; }
        int LatestCompletedFloor { get; set; }

        DateTime LastStartTimeUtc { get; set; }

        bool SetFirstTime { get; set; }

        DateTime FirstStartTimeUtc { get; set; }

        float TotalPlayTimeSec { get; set; }
        float TotalMissionTimeSec { get; set; }
        float TotalEndlessModeTimeSec { get; set; }
        bool HasBoughtCashOrGold { get; set; }

        float UKpriceSpent { get; set; }

        AnalyticsAttributes.FacebookGender.EFacebookGender FacebookGender { get; set; }
        
        bool StartTutorialActive { get; set; }
        
        int NumTutorialLevelsStarted { get; set; }
		string FloorReplayCount { get; set; }

        List<PerkPurchaseTime> CollectedPerks { get; set; }

        float EndlessNotificationPressed { get; set; }

        float EndlessDistrictPressed { get; set; }
    }

    public class PerkPurchaseTime
    {
        public string perkId;
        public float missionTime;
        public float endlessModeTime;
    }

    public class DateTimeProxy : IDateTimeProxy
    {
        public int SecondsSinceStartup { get { return (int)UnityEngine.Time.realtimeSinceStartup; } }
        public DateTime Now { get { return DateTime.Now; } }
        public DateTime UtcNow { get { return DateTime.UtcNow; } }
    }

    public class PersistentStorageProxy : IPersistentStorageProxy
    {
        #region Public Properties
        public int SessionID
        {
            get
            {
                if (!_SessionIDRead)
                {
                    _SessionID = PlayerPrefs.GetInt("analytics_sessionId", 1);
                    _SessionIDRead = true;
                }

                return _SessionID;
            }
            set
            {
                PlayerPrefs.SetInt("analytics_sessionId", value);
            }
        }

        public bool SessionStarted
        {
            get
            {
                return PlayerPrefs.GetInt("analytics_sessionStarted", 0) >= (int)StatTier.TierOne;
            }
            set
            {
                PlayerPrefs.SetInt("analytics_sessionStarted", value ? (int)StatTier.TierOne : 0);
            }
        }

        public int PurchaseID
        {
            get
            {
                if (!_PurchaseIDRead)
                {
                    _PurchaseID = PlayerPrefs.GetInt("analytics_purchaseId", 0);
                    _PurchaseIDRead = true;
                }

                return _PurchaseID;
            }

            set
            {
                PlayerPrefs.SetInt("analytics_purchaseId", value);
            }
        }

        public int IAPPurchaseID
        {
            get
            {
                if (!_IAPPurchaseIDRead)
                {
                    _IAPPurchaseID = PlayerPrefs.GetInt("analytics_iapPurchaseId", 0);
                    _IAPPurchaseIDRead = true;
                }

                return _IAPPurchaseID;
            }

            set
            {
                PlayerPrefs.SetInt("analytics_iapPurchaseId", value);
            }
        }

        public int ConvertedGoldID
        {
            get
            {
                if (!_ConvertedGoldIDRead)
                {
                    _ConvertedGoldID = PlayerPrefs.GetInt("analytics_convertedGoldId", 0);
                    _ConvertedGoldIDRead = true;
                }
                return _ConvertedGoldID;
            }

            set
            {
                PlayerPrefs.SetInt("analytics_convertedGoldId", value);
            }
        }

        public int ConvertedCashID
        {
            get
            {
                if (!_ConvertedCashIDRead)
                {
                    _ConvertedCashID = PlayerPrefs.GetInt("analytics_convertedCashId", 0);
                    _ConvertedCashIDRead = true;
                }
                return _ConvertedCashID;
            }

            set
            {
                PlayerPrefs.SetInt("analytics_convertedCashId", value);
            }
        }

        public int ConvertedPurchaseOffset
        {
            get
            {
                if (!_ConvertedPurchaseOffsetRead)
                {
                    _ConvertedPurchaseOffset = PlayerPrefs.GetInt("analytics_convertedPurchaseOffset", -(int)StatTier.TierOne);
                    _ConvertedPurchaseOffsetRead = true;
                }

                return _ConvertedPurchaseOffset;
            }
            set
            {
                PlayerPrefs.SetInt("analytics_convertedPurchaseOffset", value);
            }
        }


        public int LastCompletedDistrict
        {
            get
            {
                return PlayerPrefs.GetInt("analytics_lastCompletedDistrict", 0);
            }

            set
            {
                PlayerPrefs.SetInt("analytics_lastCompletedDistrict", value);
            }
        }

        public int LastCompletedTower
        {
            get
            {
                return PlayerPrefs.GetInt("analytics_lastCompletedTower", 0);
            }

            set
            {
                PlayerPrefs.SetInt("analytics_lastCompletedTower", value);
            }
        }

        public int LastCompletedFloor
        {
            get
            {
                return PlayerPrefs.GetInt("analytics_lastCompletedFloor", 0);
            }

            set
            {
                PlayerPrefs.SetInt("analytics_lastCompletedFloor", value);
            }
        }

        public int LatestCompletedDistrict
        {
            get
            {
                return PlayerPrefs.GetInt("analytics_latestCompletedDistrict", -(int)StatTier.TierOne);
            }

            set
            {
                PlayerPrefs.SetInt("analytics_latestCompletedDistrict", value);
            }
        }

        public int LatestCompletedTower
        {
            get
            {
                return PlayerPrefs.GetInt("analytics_latestCompletedTower", -(int)StatTier.TierOne);
            }

            set
            {
                PlayerPrefs.SetInt("analytics_latestCompletedTower", value);
            }
        }

        public int LatestCompletedFloor
        {
            get
            {
                return PlayerPrefs.GetInt("analytics_latestCompletedFloor", -(int)StatTier.TierOne);
            }

            set 
            {
                PlayerPrefs.SetInt("analytics_latestCompletedFloor", value);
            }
        }

        public bool SetFirstTime
        {
            get
            {
                return (PlayerPrefs.GetInt("analytics_setFirstTime", 0) == (int)StatTier.TierOne) ? true : false;
            }

            set 
            {
                PlayerPrefs.SetInt("analytics_setFirstTime", value ? (int)StatTier.TierOne : 0);
            }
        }

        public DateTime FirstStartTimeUtc
        {
            get
            {
                string firstTimeString = PlayerPrefs.GetString("analytics_firstStartTime");
                if (string.IsNullOrEmpty(firstTimeString))
                {
                    return DateTime.MinValue;
                }

                long ticks = long.Parse(firstTimeString);
                return new DateTime(ticks, DateTimeKind.Utc);
            }

            set
            {
                PlayerPrefs.SetString("analytics_firstStartTime", string.Format("{0}", value.Ticks));
            }
        }

        public DateTime LastStartTimeUtc
        {
            get
            {
                string lastTimeString = PlayerPrefs.GetString("analytics_lastStartTime");
                if (string.IsNullOrEmpty(lastTimeString))
                {
                    return DateTime.MinValue;
                }

                long ticks = long.Parse(lastTimeString);
                return new DateTime(ticks, DateTimeKind.Utc);
            }

            set
            {
                PlayerPrefs.SetString("analytics_lastStartTime", string.Format("{0}", value.Ticks));
            }
        }

        public float TotalPlayTimeSec
        {
            get
            {
                return PlayerPrefs.GetFloat("analytics_totalPlayTime", 0f);
            }

            set
            {
                PlayerPrefs.SetFloat("analytics_totalPlayTime", value);
            }
        }

        public float TotalMissionTimeSec
        {
            get
            {
                return PlayerPrefs.GetFloat("analytics_totalMissionTime", 0f);
            }

            set
            {
                PlayerPrefs.SetFloat("analytics_totalMissionTime", value);
            }
        }

        public float TotalEndlessModeTimeSec
        {
            get
            {
                return PlayerPrefs.GetFloat("analytics_totalEndlessModeTime", 0f);
            }

            set
            {
                PlayerPrefs.SetFloat("analytics_totalEndlessModeTime", value);
            }
        }

        public bool HasBoughtCashOrGold
        {
            get
            {
                return (PlayerPrefs.GetInt("analytics_hasBoughtCashOrGold", 0) == (int)StatTier.TierOne) ? true : false;
            }

            set
            {
                PlayerPrefs.SetInt("analytics_hasBoughtCashOrGold", value ? (int)StatTier.TierOne : 0);
            }
        }
        
        public float UKpriceSpent
        {
            get
            {
                return PlayerPrefs.GetFloat("analytics_ukPriceSpent", 0f);
            }

            set
            {
                PlayerPrefs.SetFloat("analytics_ukPriceSpent", value);
            }
        }

        public AnalyticsAttributes.FacebookGender.EFacebookGender FacebookGender
        {
            get
            {
                string playerPrefString = PlayerPrefs.GetString("analytics_gender", AnalyticsAttributes.FacebookGender.EFacebookGender.Unknown.ToString());
                return (AnalyticsAttributes.FacebookGender.EFacebookGender)Enum.Parse(typeof(AnalyticsAttributes.FacebookGender.EFacebookGender), playerPrefString);
            }

            set
            {
                PlayerPrefs.SetString("analytics_gender", value.ToString());
            }
        }

        public bool StartTutorialActive
        {
            get
            {
                return (PlayerPrefs.GetInt("analytics_startTutorialActive", 1) == (int)StatTier.TierOne) ? true : false;
            }
            set
            {
                PlayerPrefs.SetInt("analytics_startTutorialActive", value ? (int)StatTier.TierOne : 0);
            }
        }

        public int NumTutorialLevelsStarted
        {
            get
            {
                return PlayerPrefs.GetInt("analytics_numTutorialLevelsStarted", 0);
            }
            set
            {
                PlayerPrefs.SetInt("analytics_numTutorialLevelsStarted", value);
            }
        }

        public string FloorReplayCount
        {
            get
            {
                return PlayerPrefs.GetString("analytics_floorReplayCount", "0");
            }
            set
            {
                PlayerPrefs.SetString("analytics_floorReplayCount", value);
            }
        }

        public List<AnalyticsSubmitter.PerkPurchaseTime> CollectedPerks
        {
            get
            {
                string collectedPerksData = PlayerPrefs.GetString("analytics_collectedPerks", string.Empty);
                string[] chunks = collectedPerksData.Split('|');
                if (chunks.Length == 0)
                {
                    // Nothing collected yet
                    return new List<AnalyticsSubmitter.PerkPurchaseTime>();
                }

                int chunkIndex = 0;
                int listCount = int.Parse(chunks[chunkIndex]);
                chunkIndex++;

                List<AnalyticsSubmitter.PerkPurchaseTime> collectedPerks = new List<AnalyticsSubmitter.PerkPurchaseTime>();
                for (int i = 0; i < listCount; ++i)
                {
                    AnalyticsSubmitter.PerkPurchaseTime purchaseTime = new AnalyticsSubmitter.PerkPurchaseTime();
                    purchaseTime.perkId = chunks[chunkIndex];
                    purchaseTime.missionTime = float.Parse(chunks[chunkIndex + 1]);
                    purchaseTime.endlessModeTime = float.Parse(chunks[chunkIndex + 2]);
                    collectedPerks.Add(purchaseTime);

                    chunkIndex += 3;
                }

                return collectedPerks;
            }
            set
            {
                const string key = "analytics_collectedPerks";
                int countPerks = value?.Count ?? 0;
                string data = countPerks.ToString() + "|";
                for (int i = 0; i < countPerks; ++i)
                {
                    data += value[i].perkId + "|";
                    data += value[i].missionTime + "|";
                    data += value[i].endlessModeTime + "|";
                }

                PlayerPrefs.SetString(key, data);
            }
        }

        public float EndlessNotificationPressed
        {
            get
            {
                return PlayerPrefs.GetFloat("analytics_endlessNotificationPressed", 0.0f);
            }
            set
            {
                PlayerPrefs.SetFloat("analytics_endlessNotificationPressed", value);
            }
        }

        public float EndlessDistrictPressed
        {
            get
            {
                return PlayerPrefs.GetFloat("analytics_endlessDistrictPressed", 0.0f);
            }
            set
            {
                PlayerPrefs.SetFloat("analytics_endlessDistrictPressed", value);
            }
        }
        #endregion

        #region Private Members
        private int _SessionID = (int)StatTier.TierTwo;

        private bool _SessionIDRead = false;
        private int _PurchaseID = (int)StatTier.TierTwo;

        private bool _PurchaseIDRead = false;
        private int _IAPPurchaseID = (int)StatTier.TierTwo;

        private bool _IAPPurchaseIDRead = false;
        private int _ConvertedGoldID = (int)StatTier.TierTwo;

        private bool _ConvertedGoldIDRead = false;
        private int _ConvertedCashID = (int)StatTier.TierTwo;

        private bool _ConvertedCashIDRead = false;
        private int _ConvertedPurchaseOffset = (int)StatTier.TierTwo;

        private bool _ConvertedPurchaseOffsetRead = false;
        #endregion
    }

    #region Constants
    private const string Category_Progression = "progression";
    private const string Category_MenusAndShop = "menus_and_shop";
    private const string Category_CombatAndLevels = "combat_and_levels";
    #endregion

    #region Private Members
    private static AnalyticsSubmitter instance;
    private float TimeWhenPlaytimeStartedSec;
    private float TimeWhenEndlessModeStartedSec;
    private bool IsPaused;
    private float PauseStartTime;
    private int PauseCount;
    private List<IAnalyticsSolutionProvider> SolutionProviders;
    private IPersistentStorageProxy PersistentStorage;
    private IDateTimeProxy DateTimeProxyInstance;
    private float LastTimeHit = -1f;
    private List<float> TimesNotHit = new List<float>();
    private int[] InfoCount = new int[3];
    private int CurrentDistrictIndex = -1;
    private int CurrentTowerIndex = -1;
    private int CurrentFloorIndex = -1;
    #endregion

    #region Public Properties
    public static int SessionID { get; private set; }
    public static int PurchaseID { get; set; }
    public static int IAPPurchaseID { get; set; }
    public static int ConvertedGoldID { get; set; }
    public static int ConvertedCashID { get; set; }
    public static float TotalPlayTimeSec { get; private set; }
    public static float TotalMissionTimeSec { get; private set; }
    public static float TotalEndlessModeTimeSec { get; private set; }
    public static bool ConvertedPlayer { get; private set; }
    public static int ConvertedPurchaseOffset { get; set; }
    public static DateTime FirstPlayTime { get; private set; }
    public static float UKPriceSpent { get; private set; }
    public static AnalyticsAttributes.FacebookGender.EFacebookGender FacebookGender { get; private set; }
    public static bool StartTutorialActive { get; private set; }
    public static int NumTutorialLevelsStarted { get; set; }
    public static List<PerkPurchaseTime> PerksCollected { get; private set; }
    public static float EndlessNotificationPressed { get; private set; }
    public static float EndlessDistrictPressed { get; private set; }
    public static List<string> EquippedItemSwrveIDs { get; private set; }
    public static List<string> EquippedPerkSwrveIDs { get; private set; }
    public static string EquippedGunSwrveID { get; private set; }
    public static List<string> EquippedTattooSwrveIDs { get; private set; }
    public static List<string> EquippedClothingSwrveIDs { get; private set; }
    public static string AttackPowerSwrveID { get; private set; }
    public static string DefensePowerSwrveID { get; private set; }

    private bool IsSessionActive
    {
        get
        {
            return SolutionProviders != null && HasSessionStarted;
        }
    }

    private static bool HasSessionStarted { get; set; }

    public static AnalyticsSubmitter Instance
    {
        get
        {
            EnsureSingletonInstanceExists();
            return instance;
        }
    }

    public static bool AnalyticsSubmitterExists
    {
        get
        {
            return instance != null;
        }
    }
    #endregion

    #region Session Management
    private static void EnsureSingletonInstanceExists()
    {
        if (instance != null)
        {
            return;
        }

        string objectName = string.Format("_singleton_{0}", typeof(AnalyticsSubmitter).Name);
        GameObject singletonObject = GameObject.Find(objectName);
        if (singletonObject == null)
        {
            singletonObject = new GameObject(objectName);
        }

        instance = singletonObject.GetComponent<AnalyticsSubmitter>();
        if (instance == null)
        {
            instance = singletonObject.AddComponent<AnalyticsSubmitter>();
        }

        DontDestroyOnLoad(instance);
        instance.Setup(null, null, null);
    }

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
            instance.Setup(null, null, null);
            Init();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Init()
    {
        DateTime utcNow = DateTimeProxyInstance.UtcNow;
        PersistentStorage.LastStartTimeUtc = utcNow;
        if (!PersistentStorage.SetFirstTime)
        {
            PersistentStorage.FirstStartTimeUtc = utcNow;
            PersistentStorage.SetFirstTime = true;
            PersistentStorage.CollectedPerks = new List<PerkPurchaseTime>();
        }
    }

    public void Submit(IAnalyticsEvent analyticsEvent)
    {
        if (!IsSessionActive || analyticsEvent == null)
        {
            return;
        }

        foreach (IAnalyticsSolutionProvider provider in SolutionProviders)
        {
            analyticsEvent.Submit(provider);
        }
    }

    public void ResetEverything()
    {
        SessionID = 0;
        PurchaseID = 0;
        IAPPurchaseID = 0;
        ConvertedGoldID = 0;
        ConvertedCashID = 0;
        TotalPlayTimeSec = 0f;
        TotalMissionTimeSec = 0f;
        TotalEndlessModeTimeSec = 0f;
        ConvertedPlayer = false;
        ConvertedPurchaseOffset = 0;
        FirstPlayTime = default(DateTime);
        UKPriceSpent = 0f;
        FacebookGender = AnalyticsAttributes.FacebookGender.EFacebookGender.Unknown;
        StartTutorialActive = true;
        NumTutorialLevelsStarted = 0;
        PerksCollected = new List<PerkPurchaseTime>();
        EndlessNotificationPressed = 0f;
        EndlessDistrictPressed = 0f;
        EquippedItemSwrveIDs = new List<string>();
        EquippedPerkSwrveIDs = new List<string>();
        EquippedGunSwrveID = string.Empty;
        EquippedTattooSwrveIDs = new List<string>();
        EquippedClothingSwrveIDs = new List<string>();
        AttackPowerSwrveID = string.Empty;
        DefensePowerSwrveID = string.Empty;

        Init();
        StoreCounters();
    }

    private void Setup(List<IAnalyticsSolutionProvider> solutionProviders = null,
                       IPersistentStorageProxy persistentStorageProxy = null,
                       IDateTimeProxy dateTimeProxy = null)
    {
        SolutionProviders = solutionProviders;
        PersistentStorage = persistentStorageProxy;
        DateTimeProxyInstance = dateTimeProxy;
        InitSession();
    }

    public void OnApplicationPause(bool didPause)
    {
        if (didPause)
        {
            EndSession();
        }
        else if (instance == null)
        {
            EnsureSingletonInstanceExists();
            instance.Init();
            UnregisterCallbacks();
            InitSession();
            if (HasSessionStarted || PersistentStorage.SessionStarted)
            {
                StartSession();
            }
        }
    }

    public void OnApplicationQuit()
    {
        EndSession();
        if (PersistentStorage != null)
        {
            PersistentStorage.SessionStarted = false;
        }
    }

    private void InitSession()
    {
        SetupDependencies();
        if (SolutionProviders == null)
        {
            return;
        }

        RegisterCallbacks();
    }

    private void StartSession()
    {
        if (HasSessionStarted)
        {
            return;
        }

        try
        {
            InitialiseCounters();
        }
        catch (Exception)
        {
        }

        foreach (IAnalyticsSolutionProvider provider in SolutionProviders)
        {
            provider.OnSessionStarting();
        }

        HasSessionStarted = true;
        PersistentStorage.SessionStarted = true;
    }

    private void InitialiseCounters()
    {
        if (PersistentStorage == null)
        {
            return;
        }

        SessionID = PersistentStorage.SessionID;
        PurchaseID = PersistentStorage.PurchaseID;
        IAPPurchaseID = PersistentStorage.IAPPurchaseID;
        ConvertedGoldID = PersistentStorage.ConvertedGoldID;
        ConvertedCashID = PersistentStorage.ConvertedCashID;
        TotalPlayTimeSec = PersistentStorage.TotalPlayTimeSec;
        TotalMissionTimeSec = PersistentStorage.TotalMissionTimeSec;
        TotalEndlessModeTimeSec = PersistentStorage.TotalEndlessModeTimeSec;
        ConvertedPlayer = PersistentStorage.HasBoughtCashOrGold;
        ConvertedPurchaseOffset = PersistentStorage.ConvertedPurchaseOffset;

        if (PersistentStorage.SetFirstTime)
        {
            FirstPlayTime = PersistentStorage.FirstStartTimeUtc;
        }
        else
        {
            FirstPlayTime = DateTimeProxyInstance.UtcNow;
        }

        UKPriceSpent = PersistentStorage.UKpriceSpent;
        FacebookGender = PersistentStorage.FacebookGender;
        StartTutorialActive = PersistentStorage.StartTutorialActive;
        NumTutorialLevelsStarted = PersistentStorage.NumTutorialLevelsStarted;
        PerksCollected = PersistentStorage.CollectedPerks;
        EndlessNotificationPressed = PersistentStorage.EndlessNotificationPressed;
        EndlessDistrictPressed = PersistentStorage.EndlessDistrictPressed;

        LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;
        if (levelManager != null)
        {
            levelManager.SetLastCompletedLevelData(PersistentStorage.LastCompletedDistrict,
                                                   PersistentStorage.LastCompletedTower,
                                                   PersistentStorage.LastCompletedFloor);
            levelManager.SetLatestCompletedLevelData(PersistentStorage.LatestCompletedDistrict,
                                                     PersistentStorage.LatestCompletedTower,
                                                     PersistentStorage.LatestCompletedFloor);
        }

        if (StartTutorialActive)
        {
            SingletonBehaviour<LevelManager>.Instance.SetReplayFloor(PersistentStorage.FloorReplayCount);
        }
    }

    private void StoreCounters()
    {
        if (PersistentStorage == null)
        {
            return;
        }

        PersistentStorage.SessionID++;
        PersistentStorage.PurchaseID = PurchaseID;
        PersistentStorage.IAPPurchaseID = IAPPurchaseID;
        PersistentStorage.ConvertedGoldID = ConvertedGoldID;
        PersistentStorage.ConvertedCashID = ConvertedCashID;
        PersistentStorage.TotalPlayTimeSec += Time.realtimeSinceStartup;
        PersistentStorage.TotalMissionTimeSec = TotalMissionTimeSec;
        PersistentStorage.TotalEndlessModeTimeSec = TotalEndlessModeTimeSec;
        PersistentStorage.UKpriceSpent = UKPriceSpent;
        PersistentStorage.FacebookGender = FacebookGender;
        PersistentStorage.StartTutorialActive = StartTutorialActive;
        PersistentStorage.NumTutorialLevelsStarted = NumTutorialLevelsStarted;
        PersistentStorage.CollectedPerks = PerksCollected;
        PersistentStorage.EndlessNotificationPressed = EndlessNotificationPressed;
        PersistentStorage.EndlessDistrictPressed = EndlessDistrictPressed;

        if (StartTutorialActive)
        {
            PersistentStorage.FloorReplayCount = SingletonBehaviour<LevelManager>.Instance.GetReplayFloor();
        }

        LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;
        if (levelManager != null && levelManager.LastCompletedLevel != null)
        {
            PersistentStorage.LastCompletedDistrict = levelManager.LastCompletedLevel.DistrictIndex;
            PersistentStorage.LastCompletedTower = levelManager.LastCompletedLevel.TowerIndex;
            PersistentStorage.LastCompletedFloor = levelManager.LastCompletedLevel.FloorIndex;
            PersistentStorage.LatestCompletedDistrict = levelManager.LatestCompletedLevel.DistrictIndex;
            PersistentStorage.LatestCompletedTower = levelManager.LatestCompletedLevel.TowerIndex;
            PersistentStorage.LatestCompletedFloor = levelManager.LatestCompletedLevel.FloorIndex;
        }
    }

    private void EndSession()
    {
        try
        {
            StoreCounters();
        }
        catch (Exception)
        {
        }

        if (SolutionProviders != null)
        {
            foreach (IAnalyticsSolutionProvider provider in SolutionProviders)
            {
                provider.OnSessionEnding();
            }
        }

        UnregisterCallbacks();

        if (SolutionProviders != null)
        {
            foreach (IAnalyticsSolutionProvider provider in SolutionProviders)
            {
                provider.Dispose();
            }

            SolutionProviders = null;
        }

        instance = null;
    }

    private void SetupDependencies()
    {
        if (DateTimeProxyInstance == null)
        {
            DateTimeProxyInstance = new DateTimeProxy();
        }

        if (PersistentStorage == null)
        {
            PersistentStorage = new PersistentStorageProxy();
        }

        if (SolutionProviders == null)
        {
            SolutionProviders = CreateSolutionProviders();
        }
    }
    #endregion

    #region Purchases
    /// <summary>
    /// Builds a json list of the named event data for each provider accepted by the predicate.
    /// </summary>
    public string GetNamedEventJson(AnalyticsEvent analyticsEvent, AnalyticsSolutionProviderPredicate predicate)
    {
        if (!IsSessionActive)
        {
            return "[]";
        }

        StringBuilder json = new StringBuilder();
        json.Append("[");
        bool isFirst = true;
        foreach (IAnalyticsSolutionProvider provider in SolutionProviders)
        {
            if (predicate != null && !predicate(provider))
            {
                continue;
            }

            if (!isFirst)
            {
                json.Append(",");
            }

            json.Append("{\"provider\":\"");
            json.Append(provider.Name);
            json.Append("\",\"data\":");
            json.Append(provider.GetNamedEventJson(analyticsEvent));
            json.Append("}");
            isFirst = false;
        }

        json.Append("]");
        return json.ToString();
    }

    public void SubmitAnyPurchase(PurchaseStatType statType, string itemSwrveId, int inventoryCount, bool isCoins,
                                  int currencySpent, AnalyticsAttributes.PurchaseOriginType.OriginType originType,
                                  bool isPerk = false)
    {
        PurchaseID++;

        CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
        AnalyticsAttributes.CurrencyUsed.CurrencyType currencyUsed = isCoins
            ? AnalyticsAttributes.CurrencyUsed.CurrencyType.Cash
            : AnalyticsAttributes.CurrencyUsed.CurrencyType.Gold;
        int currentCurrency = isCoins ? customPlayer.GetCurrentCoins() : customPlayer.GetCurrentGold();

        if (itemSwrveId == "PRK_AMMO" && !isPerk)
        {
            string weaponTag = customPlayer.GetEquippedWeaponTag();
            int weaponLevel = customPlayer.GetEquippedWeaponLevel();
            CustomisationMapData customMap = CustomisationMapData.GetPersistentInstance();
            string ammoSwrveId = customMap.GetSingleAmmoSwrveID(weaponTag, weaponLevel);
            if (ammoSwrveId != null)
            {
                itemSwrveId = ammoSwrveId;
            }
        }

        switch (statType)
        {
            case PurchaseStatType.Vest_Any:
            case PurchaseStatType.Gun_Any:
            case PurchaseStatType.Tattoo_Any:
            case PurchaseStatType.Accessory_Any:
            case PurchaseStatType.Supply_Any:
                SubmitItemAndAnyPurchase(statType, itemSwrveId, inventoryCount, currencyUsed, currencySpent, originType);
                break;

            case PurchaseStatType.Upgrade_Defense_Any:
            case PurchaseStatType.Upgrade_Attack_Any:
                SubmitDojoPurchase(statType, itemSwrveId, inventoryCount, currencyUsed, currencySpent, originType);
                break;

            case PurchaseStatType.Gun_Attachment_Any:
            case PurchaseStatType.Gun_Pattern_Any:
                break;

            default:
                SubmitItemPurchase(statType, itemSwrveId, inventoryCount, currencyUsed, currencySpent, originType);
                break;
        }

        LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;
        Submit(new PurchasedAnyAnalyticsEvent(
            new AnalyticsAttributes.SessionID(SessionID),
            new AnalyticsAttributes.InventoryItem(itemSwrveId),
            new AnalyticsAttributes.CurrencyUsed(currencyUsed),
            new AnalyticsAttributes.CampaignProgress(
                levelManager.LatestCompletedLevel.DistrictIndex + 1,
                levelManager.LatestCompletedLevel.TowerIndex + 1,
                levelManager.LatestCompletedLevel.FloorIndex + 1),
            new AnalyticsAttributes.FloorId(
                levelManager.LastCompletedLevel.DistrictIndex + 1,
                levelManager.LastCompletedLevel.TowerIndex + 1,
                levelManager.LastCompletedLevel.FloorIndex + 1,
                levelManager.LastCompletedLevel.IsEndless),
            new AnalyticsAttributes.PurchaseId(PurchaseID),
            new AnalyticsAttributes.TotalCurrentCurrency(currentCurrency)));

        if (ConvertedPlayer)
        {
            if (ConvertedPurchaseOffset < 0)
            {
                ConvertedPurchaseOffset = PurchaseID - 1;
            }

            int convertedPurchaseId = PurchaseID - ConvertedPurchaseOffset;
            DateTime now = DateTime.Now;
            Submit(new ConvertedPurchaseAnalyticsEvent(
                new AnalyticsAttributes.SessionID(SessionID),
                new AnalyticsAttributes.InventoryItem(itemSwrveId),
                new AnalyticsAttributes.CurrencyUsed(currencyUsed),
                new AnalyticsAttributes.ConvertedPurchaseId(convertedPurchaseId),
                new AnalyticsAttributes.ConvertedGUID(isCoins ? ConvertedCashID : ConvertedGoldID),
                new AnalyticsAttributes.TotalCurrentCurrency(currentCurrency),
                new AnalyticsAttributes.TimeOfDay(now.Hour, now.Minute),
                AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
                AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
                AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
        }
    }

    private void SubmitItemAndAnyPurchase(PurchaseStatType statType, string itemSwrveId, int inventoryCount,
                                          AnalyticsAttributes.CurrencyUsed.CurrencyType currencyUsed, int currencySpent,
                                          AnalyticsAttributes.PurchaseOriginType.OriginType originType)
    {
        CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
        LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;

        Submit(new PurchasedItemAnalyticsEvent(
            itemSwrveId,
            new AnalyticsAttributes.SessionID(SessionID),
            new AnalyticsAttributes.PurchaseId(PurchaseID),
            new AnalyticsAttributes.PlayerLevel(customPlayer.GetCurrentLevel()),
            new AnalyticsAttributes.CampaignProgress(
                levelManager.LatestCompletedLevel.DistrictIndex + 1,
                levelManager.LatestCompletedLevel.TowerIndex + 1,
                levelManager.LatestCompletedLevel.FloorIndex + 1),
            new AnalyticsAttributes.FloorId(
                levelManager.LastCompletedLevel.DistrictIndex + 1,
                levelManager.LastCompletedLevel.TowerIndex + 1,
                levelManager.LastCompletedLevel.FloorIndex + 1,
                levelManager.LastCompletedLevel.IsEndless),
            new AnalyticsAttributes.PurchaseOriginType(originType),
            new AnalyticsAttributes.InventoryItem(itemSwrveId),
            new AnalyticsAttributes.InventoryItemCount(inventoryCount),
            new AnalyticsAttributes.CurrencyUsed(currencyUsed),
            new AnalyticsAttributes.CurrencySpent(currencySpent)));

        Submit(new PurchasedAnyItemAnalyticsEvent(
            statType.ToString(),
            new AnalyticsAttributes.SessionID(SessionID),
            new AnalyticsAttributes.InventoryItem(itemSwrveId),
            new AnalyticsAttributes.PlayerLevel(customPlayer.GetCurrentLevel()),
            new AnalyticsAttributes.CampaignProgress(
                levelManager.LatestCompletedLevel.DistrictIndex + 1,
                levelManager.LatestCompletedLevel.TowerIndex + 1,
                levelManager.LatestCompletedLevel.FloorIndex + 1),
            new AnalyticsAttributes.FloorId(
                levelManager.LastCompletedLevel.DistrictIndex + 1,
                levelManager.LastCompletedLevel.TowerIndex + 1,
                levelManager.LastCompletedLevel.FloorIndex + 1,
                levelManager.LastCompletedLevel.IsEndless),
            new AnalyticsAttributes.PurchaseOriginType(originType),
            new AnalyticsAttributes.PurchaseId(PurchaseID)));
    }

    private void SubmitItemPurchase(PurchaseStatType statType, string itemSwrveId, int inventoryCount,
                                    AnalyticsAttributes.CurrencyUsed.CurrencyType currencyUsed, int currencySpent,
                                    AnalyticsAttributes.PurchaseOriginType.OriginType originType)
    {
        CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
        LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;

        Submit(new PurchasedItemAnalyticsEvent(
            statType.ToString(),
            new AnalyticsAttributes.SessionID(SessionID),
            new AnalyticsAttributes.PurchaseId(PurchaseID),
            new AnalyticsAttributes.PlayerLevel(customPlayer.GetCurrentLevel()),
            new AnalyticsAttributes.CampaignProgress(
                levelManager.LatestCompletedLevel.DistrictIndex + 1,
                levelManager.LatestCompletedLevel.TowerIndex + 1,
                levelManager.LatestCompletedLevel.FloorIndex + 1),
            new AnalyticsAttributes.FloorId(
                levelManager.LastCompletedLevel.DistrictIndex + 1,
                levelManager.LastCompletedLevel.TowerIndex + 1,
                levelManager.LastCompletedLevel.FloorIndex + 1,
                levelManager.LastCompletedLevel.IsEndless),
            new AnalyticsAttributes.PurchaseOriginType(originType),
            new AnalyticsAttributes.InventoryItem(itemSwrveId),
            new AnalyticsAttributes.InventoryItemCount(inventoryCount),
            new AnalyticsAttributes.CurrencyUsed(currencyUsed),
            new AnalyticsAttributes.CurrencySpent(currencySpent)));
    }

    private void SubmitDojoPurchase(PurchaseStatType statType, string itemSwrveId, int inventoryCount,
                                    AnalyticsAttributes.CurrencyUsed.CurrencyType currencyUsed, int currencySpent,
                                    AnalyticsAttributes.PurchaseOriginType.OriginType originType)
    {
        CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
        LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;

        int skillLevel;
        int skillPoints;
        CustomisationMgr.DojoSkillData.SkillType skillType = statType == PurchaseStatType.Upgrade_Attack_Any
            ? CustomisationMgr.DojoSkillData.SkillType.Attack
            : CustomisationMgr.DojoSkillData.SkillType.Defense;
        customPlayer.GetCurrentSkill(out skillLevel, out skillPoints, skillType);
        string upgradeName = "Upgrade_" + skillType + "_L" + skillLevel;

        Submit(new PurchasedItemAnalyticsEvent(
            upgradeName,
            new AnalyticsAttributes.SessionID(SessionID),
            new AnalyticsAttributes.PurchaseId(PurchaseID),
            new AnalyticsAttributes.PlayerLevel(customPlayer.GetCurrentLevel()),
            new AnalyticsAttributes.CampaignProgress(
                levelManager.LatestCompletedLevel.DistrictIndex + 1,
                levelManager.LatestCompletedLevel.TowerIndex + 1,
                levelManager.LatestCompletedLevel.FloorIndex + 1),
            new AnalyticsAttributes.FloorId(
                levelManager.LastCompletedLevel.DistrictIndex + 1,
                levelManager.LastCompletedLevel.TowerIndex + 1,
                levelManager.LastCompletedLevel.FloorIndex + 1,
                levelManager.LastCompletedLevel.IsEndless),
            new AnalyticsAttributes.PurchaseOriginType(originType),
            new AnalyticsAttributes.InventoryItem(itemSwrveId),
            new AnalyticsAttributes.InventoryItemCount(inventoryCount),
            new AnalyticsAttributes.CurrencyUsed(currencyUsed),
            new AnalyticsAttributes.CurrencySpent(currencySpent)));

        Submit(new PurchasedAnyItemAnalyticsEvent(
            statType.ToString(),
            new AnalyticsAttributes.SessionID(SessionID),
            new AnalyticsAttributes.InventoryItem(itemSwrveId),
            new AnalyticsAttributes.PlayerLevel(customPlayer.GetCurrentLevel()),
            new AnalyticsAttributes.CampaignProgress(
                levelManager.LatestCompletedLevel.DistrictIndex + 1,
                levelManager.LatestCompletedLevel.TowerIndex + 1,
                levelManager.LatestCompletedLevel.FloorIndex + 1),
            new AnalyticsAttributes.FloorId(
                levelManager.LastCompletedLevel.DistrictIndex + 1,
                levelManager.LastCompletedLevel.TowerIndex + 1,
                levelManager.LastCompletedLevel.FloorIndex + 1,
                levelManager.LastCompletedLevel.IsEndless),
            new AnalyticsAttributes.PurchaseOriginType(originType),
            new AnalyticsAttributes.PurchaseId(PurchaseID)));
    }

    public void SubmitGunUpgradePurchase(string gunSwrveID, PurchaseStatType statType, string itemSwrveId,
                                         int inventoryCount, bool isCoins, int currencySpent,
                                         AnalyticsAttributes.PurchaseOriginType.OriginType originType)
    {
        SubmitAnyPurchase(statType, itemSwrveId, inventoryCount, isCoins, currencySpent, originType, false);

        CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
        LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;
        AnalyticsAttributes.CurrencyUsed.CurrencyType currencyUsed = isCoins
            ? AnalyticsAttributes.CurrencyUsed.CurrencyType.Cash
            : AnalyticsAttributes.CurrencyUsed.CurrencyType.Gold;
        int currentCurrency = isCoins ? customPlayer.GetCurrentCoins() : customPlayer.GetCurrentGold();
        string upgradeName = gunSwrveID + "_Upgrade";

        Submit(new PurchasedItemAnalyticsEvent(
            upgradeName,
            new AnalyticsAttributes.SessionID(SessionID),
            new AnalyticsAttributes.PurchaseId(PurchaseID),
            new AnalyticsAttributes.PlayerLevel(customPlayer.GetCurrentLevel()),
            new AnalyticsAttributes.CampaignProgress(
                levelManager.LatestCompletedLevel.DistrictIndex + 1,
                levelManager.LatestCompletedLevel.TowerIndex + 1,
                levelManager.LatestCompletedLevel.FloorIndex + 1),
            new AnalyticsAttributes.FloorId(
                levelManager.LastCompletedLevel.DistrictIndex + 1,
                levelManager.LastCompletedLevel.TowerIndex + 1,
                levelManager.LastCompletedLevel.FloorIndex + 1,
                levelManager.LastCompletedLevel.IsEndless),
            new AnalyticsAttributes.PurchaseOriginType(originType),
            new AnalyticsAttributes.InventoryItem(itemSwrveId),
            new AnalyticsAttributes.InventoryItemCount(inventoryCount),
            new AnalyticsAttributes.CurrencyUsed(currencyUsed),
            new AnalyticsAttributes.CurrencySpent(currencySpent)));

        Submit(new PurchasedAnyItemAnalyticsEvent(
            statType.ToString(),
            new AnalyticsAttributes.SessionID(SessionID),
            new AnalyticsAttributes.InventoryItem(itemSwrveId),
            new AnalyticsAttributes.PlayerLevel(customPlayer.GetCurrentLevel()),
            new AnalyticsAttributes.CampaignProgress(
                levelManager.LatestCompletedLevel.DistrictIndex + 1,
                levelManager.LatestCompletedLevel.TowerIndex + 1,
                levelManager.LatestCompletedLevel.FloorIndex + 1),
            new AnalyticsAttributes.FloorId(
                levelManager.LastCompletedLevel.DistrictIndex + 1,
                levelManager.LastCompletedLevel.TowerIndex + 1,
                levelManager.LastCompletedLevel.FloorIndex + 1,
                levelManager.LastCompletedLevel.IsEndless),
            new AnalyticsAttributes.PurchaseOriginType(originType),
            new AnalyticsAttributes.PurchaseId(PurchaseID)));
    }
    #endregion

    #region Public Methods
    public int NumEnemiesKilled { get; private set; }

    public void OnEnemyDied(CombatHealth health)
    {
        NumEnemiesKilled++;
    }

    public void ResetEnemiesKilled()
    {
        NumEnemiesKilled = (int)StatTier.TierTwo;
    }

    /// <summary>
    /// Play time has started, set the start of session time.
    /// </summary>
    public void SubmitPlaytimeStart()
    {
        TimeWhenPlaytimeStartedSec = DateTimeProxyInstance.SecondsSinceStartup;
        LastTimeHit = -(int)StatTier.TierOne;
    }

    /// <summary>
    /// Endless Mode has started, set the start of session time.
    /// </summary>
    public void SubmitEndlessModeStart()
    {
        TimeWhenEndlessModeStartedSec = DateTimeProxyInstance.SecondsSinceStartup;
        LastTimeHit = -(int)StatTier.TierOne;
    }

    public void SubmitPlaytimeEnd(float MissionTime)
    {
        TotalMissionTimeSec += MissionTime;
    }

    public void SubmitEndlessModeEnd(float EndlessModeTime)
    {
        TotalEndlessModeTimeSec += EndlessModeTime;
    }

    public void SubmitPerkCollected(string collectedID)
    {
        PerkPurchaseTime purchaseTime = new PerkPurchaseTime();
        purchaseTime.perkId = collectedID;
        purchaseTime.missionTime = TotalMissionTimeSec;
        purchaseTime.endlessModeTime = TotalEndlessModeTimeSec;
        PerksCollected.Add(purchaseTime);
    }
    
    public void SubmitPerkRedeemed(string redeemedID)
    {
        PerkPurchaseTime removeTarget = null;
        foreach (PerkPurchaseTime purchaseTime in PerksCollected)
        {
            if (purchaseTime.perkId == redeemedID)
            {
                removeTarget = purchaseTime;
                break;
            }
        }

        PerksCollected.Remove(removeTarget);
    }

    public void SubmitEndlessNotificationPressed(float gameTime)
    {
        EndlessNotificationPressed = gameTime;
    }

    public void SubmitEndlessDistrictPressed(float gameTime)
    {
        EndlessDistrictPressed = gameTime;
    }

    /// <summary>
    /// Character Levelled up
    /// </summary>
    /// <param name="currentLevel">New character level</param>
    public void SubmitCharacterLevelledUp(int currentLevel)
    {
    }

    /// <summary>
    /// All waves in a level have been completed.
    /// </summary>
    public void SubmitLevelCompleted()
    {
    }

    /// <summary>
    /// User has bought cash, update the UK price spent.
    /// </summary>
    /// <param name="ukPrice">Local currency converted to UK price</param>
    public void SubmitCashBought(float ukPrice)
    {
        OnBoughtCashOrGold(ukPrice);
    }

    /// <summary>
    /// User has earnt gold.
    /// </summary>
    /// <param name="gold">Gold earnt (not bought)</param>
    public void SubmitGoldEarned(int gold)
    {
    }

    /// <summary>
    /// User bought gold, update the UK price spent.
    /// </summary>
    /// <param name="ukPrice">Local currency converted to UK price</param>
    public void SubmitGoldBought(float ukPrice)
    {
        OnBoughtCashOrGold(ukPrice);
    }

    private void OnBoughtCashOrGold(float ukPrice)
    {
        UKPriceSpent += ukPrice;

        if (PersistentStorage != null && !PersistentStorage.HasBoughtCashOrGold)
        {
            PersistentStorage.HasBoughtCashOrGold = true;
            ConvertedPlayer = true;
            ConvertedPurchaseOffset = PurchaseID;
        }
        else if (ConvertedPurchaseOffset < (int)StatTier.TierTwo)
        {
            ConvertedPurchaseOffset = PurchaseID;
        }
    }

    private void OnBoughtCashOrGoldForFirstTime()
    {
    }

    public void SubmitFacebookGender(string gender)
    {
        if (string.Equals(gender, "male", StringComparison.OrdinalIgnoreCase))
        {
            FacebookGender = AnalyticsAttributes.FacebookGender.EFacebookGender.Male;
        }
        else if (string.Equals(gender, "female", StringComparison.OrdinalIgnoreCase))
        {
            FacebookGender = AnalyticsAttributes.FacebookGender.EFacebookGender.Female;
        }
        else
        {
            FacebookGender = AnalyticsAttributes.FacebookGender.EFacebookGender.Unknown;
        }
    }

    /// <summary>
    /// Resets all pause menu related stat counters for fresh readings.
    /// </summary>
    public void ResetPauseCounters()
    {
        PauseCount = (int)StatTier.TierTwo;
    }

    /// <summary>
    /// Manages all pause menu related stat calculations between values.
    /// </summary>
    public void TriggerPauseEvent(FrontendSendAnalyticsEvent.PauseEventType eventType
                                , bool isObjectivesEvent)
    {
        // Open -> Close -> Time Viewed
        // Open -> Option 1 -> Close -> ObjInfoClick1 -> (Time Viewed)
        // Open -> (n) -> ObjInfoClick(n) ...
        // Key: ( ) = optional, (n) = option number.

        // Toggle pause on open. Off on close.
        if (eventType == FrontendSendAnalyticsEvent.PauseEventType.StartPause)
        {
            IsPaused = true;

            if (!isObjectivesEvent)
            {
                PauseCount++;
            }

            PauseStartTime = Time.realtimeSinceStartup;
            for (int i = 0; i < InfoCount.Length; ++i)
            {
                InfoCount[i] = 0;
            }
        }
        else
        {
            // Objective menu click update occurs here.
            switch (eventType)
            {
                case FrontendSendAnalyticsEvent.PauseEventType.ObjInfo1:
                    InfoCount[0]++;
                    break;
                case FrontendSendAnalyticsEvent.PauseEventType.ObjInfo2:
                    InfoCount[1]++;
                    break;
                case FrontendSendAnalyticsEvent.PauseEventType.ObjInfo3:
                    InfoCount[2]++;
                    break;

                default: // Close.
                    IsPaused = false;
                    float totalTimePausedSec = Time.realtimeSinceStartup - PauseStartTime;

                    int elapsedWholeSeconds = SingletonBehaviour<LevelManager>.Instance.LevelTime.ElapsedTime;
                    float elapsedPrecise = SingletonBehaviour<LevelManager>.Instance.LevelTime.ElapsedFloatTime;
                    if (StartTutorialActive)
                    {
                        if (isObjectivesEvent)
                        {
                            AnalyticsSubmitter.Instance.Submit(
                                new ObjectivesMenuAnalyticsEvent(
                                    new AnalyticsAttributes.SessionID(SessionID),
                                    new AnalyticsAttributes.FloorId(
                                        SingletonBehaviour<LevelManager>.Instance.justPlayedLevel.DistrictIndex + 1,
                                        SingletonBehaviour<LevelManager>.Instance.justPlayedLevel.TowerIndex + 1,
                                        SingletonBehaviour<LevelManager>.Instance.justPlayedLevel.FloorIndex + 1,
                                        SingletonBehaviour<LevelManager>.Instance.LastCompletedLevel.IsEndless),
                                    new AnalyticsAttributes.TimeViewed(TimeSpan.FromSeconds(totalTimePausedSec)),
                                    new AnalyticsAttributes.NumInfoClicks(InfoCount[0], (int)StatTier.TierOne),
                                    new AnalyticsAttributes.NumInfoClicks(InfoCount[1], 2),
                                    new AnalyticsAttributes.NumInfoClicks(InfoCount[2], 3),
                                    AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
                                    AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
                                    AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
                        }
                        else
                        {
                            AnalyticsSubmitter.Instance.Submit(
                                new PauseMenuAnalyticsEvent(
                                    new AnalyticsAttributes.SessionID(SessionID),
                                    new AnalyticsAttributes.FloorId(
                                        SingletonBehaviour<LevelManager>.Instance.justPlayedLevel.DistrictIndex + 1,
                                        SingletonBehaviour<LevelManager>.Instance.justPlayedLevel.TowerIndex + 1,
                                        SingletonBehaviour<LevelManager>.Instance.justPlayedLevel.FloorIndex + 1,
                                        SingletonBehaviour<LevelManager>.Instance.LastCompletedLevel.IsEndless),
                                new AnalyticsAttributes.TimeViewed(TimeSpan.FromSeconds(totalTimePausedSec)),
                                new AnalyticsAttributes.PauseMenuExitOption(eventType),
                                        new AnalyticsAttributes.NumInfoClicks(InfoCount[0], (int)StatTier.TierOne),
                                        new AnalyticsAttributes.NumInfoClicks(InfoCount[1], 2),
                                        new AnalyticsAttributes.NumInfoClicks(InfoCount[2], 3),
                                        AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
                                        AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
                                        AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
                                        new AnalyticsAttributes.TimeInLevel(TimeSpan.FromSeconds(elapsedPrecise)),
                                        new AnalyticsAttributes.PauseCount(PauseCount)));
                        }

                        AnalyticsSubmitter.Instance.CheckTutorialComplete();
                    }

                    break;

            }
        }
    }

    /// <summary>
    /// A level has started from the level map, update the location in the world.
    /// </summary>
    public void SubmitStartedLevel(int districtIndex, int towerIndex, int floorIndex)
    {
        CurrentDistrictIndex = districtIndex;
        CurrentTowerIndex = towerIndex;
        CurrentFloorIndex = floorIndex;
    }

    public void SubmitWaveStarted()
    {
    }

    public void SubmitWaveCompleted()
    {
    }
    #endregion //Public Methods

    #region Private Methods

    private void SubmitPlayerLostHealth()
    {
        if (!IsSessionActive)
        {
            return;
        }

        if (Mathf.Approximately(LastTimeHit, -(int)StatTier.TierOne))
        {
            TimesNotHit.Add(DateTimeProxyInstance.SecondsSinceStartup - TimeWhenPlaytimeStartedSec);
        }
        else
        {
            TimesNotHit.Add(DateTimeProxyInstance.SecondsSinceStartup - LastTimeHit);
        }

        LastTimeHit = DateTimeProxyInstance.SecondsSinceStartup;
    }

    private void RegisterCallbacks()
    {
        if(SingletonBehaviour<LevelManager>.Instance == null)
        {
            return;
        }

        SingletonBehaviour<LevelManager>.Instance.LevelStarted += RegisterPlayerControllerCallbacks;
        SingletonBehaviour<LevelManager>.Instance.LevelExit += UnregisterPlayerControllerCallbacks;
        CustomisationMgr.AddCustomisationLoadedListener(OnCustomisationLoaded);
    }

    private void RegisterPlayerControllerCallbacks()
    {
        PlayerController.AddLocalPlayerListener(OnPlayerSpawned, OnPlayerDestroyed);
    }

    private void UnregisterCallbacks()
    {
        if(SingletonBehaviour<LevelManager>.Instance == null)
        {
            return;
        }

        SingletonBehaviour<LevelManager>.Instance.LevelStarted -= RegisterPlayerControllerCallbacks;
        SingletonBehaviour<LevelManager>.Instance.LevelExit -= UnregisterPlayerControllerCallbacks;
        CustomisationMgr.RemoveCustomisationLoadedListener(OnCustomisationLoaded);
    }

    private void UnregisterPlayerControllerCallbacks()
    {
        PlayerController.RemoveLocalPlayerListener(OnPlayerSpawned, OnPlayerDestroyed);
    }

    public void CheckTutorialComplete()
    {
        var districtIndex = SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex; 
        var towerIndex = SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex; 
        bool isNewContent =  districtIndex > 0 || towerIndex > 0;
        if (TotalMissionTimeSec >= 600f && isNewContent)
        {
            StartTutorialActive = false;
            PersistentStorage.FloorReplayCount = SingletonBehaviour<LevelManager>.Instance.GetReplayFloor();
        }
    }

    private void OnPlayerSpawned(PlayerController playerController)
    {
        CombatHealth health = playerController.GetOrCreateComponent<CombatHealth>();
        health.DamageTaken += OnPlayerTookDamage;
    }

    private void OnPlayerDestroyed(PlayerController playerController)
    {
        CombatHealth health = playerController.GetOrCreateComponent<CombatHealth>();
        health.DamageTaken -= OnPlayerTookDamage;
    }

    private void OnPlayerTookDamage(CombatHealth playerHealth, float damage)
    {
        SubmitPlayerLostHealth();
    }

    private void OnCustomisationLoaded()
    {
        StartSession();
    }

    private List<IAnalyticsSolutionProvider> CreateSolutionProviders()
    {
        return new List<IAnalyticsSolutionProvider>()
        {
            new AndroidFlurryAnalyticsProvider(),
        };
    }
	#endregion //Private Methods

    #region Equipped Item IDs
    public static void ClearItemIDs()
    {
        if (EquippedItemSwrveIDs == null)
        {
            EquippedItemSwrveIDs = new List<string>();
        }
        else
        {
            EquippedItemSwrveIDs.Clear();
        }

        EquippedGunSwrveID = string.Empty;

        if (EquippedTattooSwrveIDs == null)
        {
            EquippedTattooSwrveIDs = new List<string>();
        }
        else
        {
            EquippedTattooSwrveIDs.Clear();
        }

        if (EquippedClothingSwrveIDs == null)
        {
            EquippedClothingSwrveIDs = new List<string>();
        }
        else
        {
            EquippedClothingSwrveIDs.Clear();
        }
    }

    public static void AddItemID(string swrveID)
    {
        if (EquippedItemSwrveIDs == null)
        {
            EquippedItemSwrveIDs = new List<string>();
        }

        if (swrveID != string.Empty)
        {
            EquippedItemSwrveIDs.Add(swrveID);
        }
    }

    public static void SetGunID(string swrveID)
    {
        EquippedGunSwrveID = swrveID;
    }

    public static void AddTattooID(string swrveID)
    {
        if (EquippedTattooSwrveIDs == null)
        {
            EquippedTattooSwrveIDs = new List<string>();
        }

        if (swrveID != string.Empty)
        {
            EquippedTattooSwrveIDs.Add(swrveID);
        }
    }

    public static void AddClothingID(string swrveID)
    {
        if (EquippedClothingSwrveIDs == null)
        {
            EquippedClothingSwrveIDs = new List<string>();
        }

        if (swrveID != string.Empty)
        {
            EquippedClothingSwrveIDs.Add(swrveID);
        }
    }

    public static void ClearPerkIDs()
    {
        if (EquippedPerkSwrveIDs == null)
        {
            EquippedPerkSwrveIDs = new List<string>();
        }
        else
        {
            EquippedPerkSwrveIDs.Clear();
        }
    }

    public static void AddPerkID(string swrveID)
    {
        if (EquippedPerkSwrveIDs == null)
        {
            EquippedPerkSwrveIDs = new List<string>();
        }

        if (swrveID != string.Empty)
        {
            EquippedPerkSwrveIDs.Add(swrveID);
        }
    }

    public static void UpdateItemSwrveIDs()
    {
        if (!Instance.IsSessionActive)
        {
            return;
        }

        CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr customMgr = CustomisationMgr.GetFromCustomisationCentral();
        if (customPlayer != null && customMgr != null)
        {
            ClearItemIDs();
            AddGearIDs(customPlayer, customMgr);
            AddWeaponIDs(customPlayer, customMgr);
            AddSuppliesIDs(customPlayer, customMgr);
        }
    }

    public static void UpdatePerkSwrveIDs()
    {
        if (!Instance.IsSessionActive)
        {
            return;
        }

        CustomisationMapData customMap = CustomisationMapData.GetPersistentInstance();
        CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
        if (customPlayer != null && customMap != null)
        {
            ClearPerkIDs();
            AddPerksIDs(customPlayer, customMap);
        }
    }

    public static void UpdateDojoSwrveIDs()
    {
        if (!Instance.IsSessionActive)
        {
            return;
        }

        CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr customMgr = CustomisationMgr.GetFromCustomisationCentral();
        if (customPlayer != null && customMgr != null)
        {
            string attackSwrveID;
            string defenseSwrveID;
            customPlayer.GetCurrentSwrveIDs(out attackSwrveID, out defenseSwrveID);
            AttackPowerSwrveID = attackSwrveID;
            DefensePowerSwrveID = defenseSwrveID;
        }
    }

    private static void AddGearIDs(CustomisationPlayer customPlayer, CustomisationMgr customMgr)
    {
        string[] gearTags = customPlayer.GetEquippedGearTags();
        for (int i = 0; i < gearTags.Count(); ++i)
        {
            CustomisationPlayer.GearType gearType;
            CustomisationMgr.GearItem gearItem;
            if (!customMgr.FindGearItemAndType(gearTags[i], out gearType, out gearItem))
            {
                continue;
            }

            if (gearType == CustomisationPlayer.GearType.Clothing)
            {
                int durability = customPlayer.GetEquippedVestDurability();
                AddItemID(durability + "x" + gearItem.swrveID);
                AddClothingID(durability + "x" + gearItem.swrveID);
            }
            else if (gearType == CustomisationPlayer.GearType.Tattoos)
            {
                AddItemID(gearItem.swrveID);
                AddTattooID(gearItem.swrveID);
            }
        }
    }

    private static void AddWeaponIDs(CustomisationPlayer customPlayer, CustomisationMgr customMgr)
    {
        string weaponTag = customPlayer.GetEquippedWeaponTag();
        int weaponLevel = customPlayer.GetEquippedWeaponLevel();
        string patternTag = customPlayer.GetEquippedWeaponPattern(weaponTag, weaponLevel);

        CustomisationMgr.WeaponType weaponType;
        if (!customMgr.FindWeaponType(weaponTag, out weaponType))
        {
            return;
        }

        if (weaponLevel == 0)
        {
            AddItemID(weaponType.swrveID);
            SetGunID(weaponType.swrveID);
        }
        else
        {
            AddItemID(weaponType.upgrades[weaponLevel - 1].swrveID);
            SetGunID(weaponType.upgrades[weaponLevel - 1].swrveID);
        }

        CustomisationMgr.WeaponPattern pattern = weaponType.GetPattern(patternTag, weaponLevel);
        AddItemID(pattern.swrveID);

        List<OwnedWeaponAttachment> attachments = customPlayer.GetEquippedWeaponAttachments(weaponTag, weaponLevel);
        for (int i = 0; i < attachments.Count(); ++i)
        {
            CustomisationMgr.WeaponAttachment attachment = weaponType.GetAttachment(attachments[i].GetUniqueTag(), weaponLevel);
            AddItemID(attachment.swrveID);
        }
    }

    private static void AddSuppliesIDs(CustomisationPlayer customPlayer, CustomisationMgr customMgr)
    {
        List<CustomisationMgr.ConsumableGroup> consumableGroups = customMgr.FindAllPermanentConsumables();
        foreach (CustomisationMgr.ConsumableGroup group in consumableGroups)
        {
            foreach (CustomisationMgr.ConsumableType consumable in group.consumables)
            {
                if (customPlayer.IsUpgradeEquipped(group.effect, consumable, true))
                {
                    AddItemID(consumable.swrveID);
                }
            }
        }
    }

    private static void AddPerksIDs(CustomisationPlayer customPlayer, CustomisationMapData customMap)
    {
        List<CustomisationMgr.ConsumableGroup> perkGroups = customMap.GetAllOneShotPerks();
        foreach (CustomisationMgr.ConsumableGroup group in perkGroups)
        {
            foreach (CustomisationMgr.ConsumableType consumable in group.consumables)
            {
                if (customPlayer.IsUpgradeEquipped(group.effect, consumable, false))
                {
                    AddPerkID(consumable.swrveID);
                }
            }
        }
    }
    #endregion

    #region Other Classes
    /// <summary>
    /// Versions of the purchase string ids used in json data.
    /// </summary>
    public enum PurchaseStatType
    {
        Vest_Any,
        Gun_Any,
        Gun_Attachment_Any,
        Gun_Ammo_Any,
        Gun_Pattern_Any,
        Tattoo_Any,
        Accessory_Any,
        Supply_Any,
        Supply_Revive,
        Perk_Any,
        Upgrade_Defense_Any,
        Upgrade_Attack_Any,
        Value_Pack_Any
    }

    /// <summary>
    /// Types of items that can be purchased
    /// </summary>
    public enum PurchasedItemType
    {
        CombatMove = 0,
        Weapons = 1,
        Upgrades,
        Ammo,
        Gears,
        Boosts,
        Health,
        Stamina_Shop,
        Stamina_Block,
        WeaponBundles,
        DojoLevel,
    }

    /// <summary>
    /// Types of shops to choose from.
    /// </summary>
    public enum ShopType
    {
        Dojo = 0,
        Gear,
        Perks,
        Weapons
    }

    /// <summary>
    /// Nice spot to keep all those Int and Floats
    /// that are standardized across the board.
    /// </summary>
    public enum StatTier
    {
        TierTwo = 0,
        TierOne = 1,
        // An event's tier unless it says otherwise: the tier Swrve takes (TierTwo) and the one
        // Flurry lets through (PassThrough).
        Regular = TierTwo,
        PassThrough = Regular
    }
    #endregion //Other Classes
}
