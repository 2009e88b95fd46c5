/*
 * Sends analytics to Swrve through a single SwrveComponent, which a static constructor creates,
 * configures and initialises once, together with an AbTestContainer shared by all instances. Named
 * events pass only at tier TierTwo; user updates, currency spends, buys and earnings map to the
 * matching SDK calls after simple amount checks. OnSessionStarting sends a user update built from
 * player, level and submitter state, then subscribes to A/B test changes and refreshes them. Each
 * change is reported as an event listing the test names.
 */
using System;
using Swrve;
using IAP;

public partial class SwrveAnalyticsProvider : IDisposable, IAnalyticsSolutionProvider
{
	static SwrveAnalyticsProvider()
	{
		// Reuses a GameObject with this name if one exists. DontDestroyOnLoad keeps it across
		// scene loads.
		UnityEngine.GameObject singleton = UnityEngine.GameObject.Find("_singleton_SwrveAnalytics");
		if (singleton == null)
		{
			singleton = new UnityEngine.GameObject("_singleton_SwrveAnalytics");
		}
		UnityEngine.Object.DontDestroyOnLoad(singleton);
		
		SwrveComponent = singleton.AddComponent<SwrveComponent>();

		// GetSwrveKey fills the component's game ID and API key through out parameters before Init
		// reads them.
		BuildPublisherSettings.GetSwrveKey(out SwrveComponent.GameId, out SwrveComponent.ApiKey);
		// NewSessionInterval is 5 minutes expressed as 300 seconds, and queued events are sent
		// every 20. The buffer is 10000 characters at quality level 0 and 100000 at any other
		// level.
		SwrveConfig swrveConfig = new SwrveConfig { NewSessionInterval = (int)TimeSpan.FromMinutes(5).TotalSeconds
												  , SendQueuedEventsInterval = 20
												  , MaxBufferChars = UnityEngine.QualitySettings.GetQualityLevel() == 0 ? 10000 : 100000 
												  , AutomaticSessionManagement = true
												  , AutomaticallySendQueuedEvents = true
												  , AppVersion = Singleton<ApplicationInfo>.Instance.AppVersion
												  , AppStore = GetSwrveAppStore()
												  , Language = "en"
												  };
		SwrveComponent.Config = swrveConfig;
		SwrveComponent.FlushEventsOnApplicationQuit = true;

		// Initialize Swrve
		SwrveComponent.Init(SwrveComponent.GameId, SwrveComponent.ApiKey);
		// Created after Init so the container starts with an initialised component.
		AbTestContainer = new AbTestContainer();
		AbTestContainer.Init(SwrveComponent);
	}

	private static SwrveComponent SwrveComponent { get; set; }

    public static AbTestContainer AbTestContainer { get; private set; }

	public SwrveAnalyticsProvider() { }

	public string Name
	{
		get { return "Swrve"; }
	}

	public bool ShouldSubmitWithReceiptValidation
	{
		get { return true; }
	}

	private static string GetSwrveAppStore()
	{
		return "google";
	}

	public void OnSessionStarting()
	{
		CustomisationPlayer myPlayer = CustomisationPlayer.GetPersistentInstance();
		// Without a persistent player, the level is sent as -1 and the three receipt counts as 0.
		int level = -1;
		int invalidReceipts = 0;
		int validReceipts = 0;
		int failedReceipts = 0;

		if (myPlayer != null)
		{
			level = myPlayer.GetCurrentLevel();
			invalidReceipts = myPlayer.InvalidReceipts;
			validReceipts = myPlayer.ValidReceipts;
			failedReceipts = myPlayer.FailedReceipts;
		}

		bool isJailbroken = false;
		bool isCracked = false;
		bool isPlistPatched = false;
		long patchedPlistSize = 0;

		// TotalDays may be fractional, so 36 hours since first play gives 1.5. District and tower
		// indices below are sent with 1 added.
		TimeSpan timeSinceFirstPlay = DateTime.UtcNow - AnalyticsSubmitter.FirstPlayTime;

		UserUpdateAnalyticsEvent userUpdateAnalyticsEvent = new UserUpdateAnalyticsEvent(
														new AnalyticsAttributes.ApplicationVersion(Singleton<ApplicationInfo>.Instance.AppVersion),
														new AnalyticsAttributes.UserCampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex+1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex+1),
														new AnalyticsAttributes.NonPayerPlayTime(AnalyticsSubmitter.TotalPlayTimeSec, AnalyticsSubmitter.ConvertedPlayer),
														new AnalyticsAttributes.RetainedPlayer(timeSinceFirstPlay.TotalDays),
														new AnalyticsAttributes.Conversion(AnalyticsSubmitter.UKPriceSpent),
														new AnalyticsAttributes.FacebookGender(AnalyticsSubmitter.FacebookGender),
														new AnalyticsAttributes.Territory(LocaleManager.CurrentCountryISO),
														new AnalyticsAttributes.SocialNetworks(FacebookProxy.Instance.IsLoggedIn, false),
														new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
														new AnalyticsAttributes.PlayerXP(level),
                                                        new AnalyticsAttributes.ReceiptVerifyInvalids(invalidReceipts),
                                                        new AnalyticsAttributes.ReceiptVerifyValids(validReceipts),
                                                        new AnalyticsAttributes.ReceiptVerifyFails(failedReceipts),
                                                        new AnalyticsAttributes.IsJailbroken(isJailbroken),
                                                        new AnalyticsAttributes.IsCracked(isCracked),
                                                        new AnalyticsAttributes.IsPlistPatched(isPlistPatched),
                                                        new AnalyticsAttributes.PlistFileSize(patchedPlistSize)
														);


		// on launch update user
		userUpdateAnalyticsEvent.Submit((IAnalyticsSolutionProvider)this);


		// on launch request ab test and update users
		AbTestContainer.AbTestDataChanged += QueueUpAbTestDataChanged;
        // Subscribing before Refresh means a change raised by this refresh is reported.
        AbTestContainer.Refresh();
	}

	private void QueueUpAbTestDataChanged()
	{
		System.Collections.Generic.List<string> abTestGroups = new System.Collections.Generic.List<string>();

		// Have to do item by item because sending AllAbTestData will result in non-string
		// entries showing up in the ab test groups
		foreach (string key in AbTestContainer.AllAbTestData.Keys)
		{
			// Only each test's name is collected, then the list is JSON-encoded into one string
			// attribute.
			abTestGroups.Add(AbTestContainer.AllAbTestData.GetAsString(key, "name"));
		}
		AnalyticsAttributes.AbTestGroups testGroupAttribute =
			new AnalyticsAttributes.AbTestGroups(
				Prime31.Json.jsonEncode(abTestGroups)
			);

		// Goes through SubmitEvent(IAnalyticsEvent), so it is sent only if this event's tier is
		// TierTwo.
		SubmitEvent(new ReceivedAbTestsAnalyticsEvent(new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), testGroupAttribute));
	}

	public void SubmitEvent( params string[] input )
	{
		this.SubmitEvent(AnalyticsSubmitter.StatTier.TierTwo, input);
	}

	/// <summary>
	/// The first value is the event name; the values after it are its payload as key, value pairs.
	/// </summary>
	public void SubmitEvent( AnalyticsSubmitter.StatTier tier, params string[] input )
	{
		// Only TierTwo is forwarded; other tiers and an empty input are ignored.
		if (tier != AnalyticsSubmitter.StatTier.TierTwo || input.Length == 0)
		{
			return;
		}

		System.Collections.Generic.Dictionary<string, string> payload = new System.Collections.Generic.Dictionary<string, string>();
		// Pairs start at index 1, e.g. ["spin","reel","3","win","50"] sends spin with {reel:3,
		// win:50}. A trailing unpaired value is skipped, and a repeated key keeps its last value.
		for (int i = 1; i + 1 < input.Length; i += 2)
		{
			payload[input[i]] = input[i + 1];
		}
		SwrveComponent.SDK.NamedEvent(input[0], payload);
	}

	public void SubmitEvent( IAnalyticsEvent analyticsEvent )
	{
		if (analyticsEvent.Tier != AnalyticsSubmitter.StatTier.TierTwo)
		{
			return;
		}

		SwrveComponent.SDK.NamedEvent(analyticsEvent.Name, analyticsEvent.ToDictionary());
	}

	public void SubmitUserUpdateEvent( IAnalyticsEvent userUpdateEvent )
	{
        SwrveComponent.SDK.UserUpdate(userUpdateEvent.ToDictionary());
	}

	public void SubmitCurrencySpend( string item, string currency, int cost, int quantity )
	{
		// Spends with zero or negative cost or quantity are not reported.
		if (cost > 0 && quantity > 0)
		{
			SwrveComponent.SDK.Purchase(item, currency, cost, quantity);
		}
	}

	public void SubmitCurrencyBuy( string paymentProvider, string productId, string rewardCurrency, int rewardAmount, string localCurrency, double localCost, string storeReceipt, string storeSignature )
	{
		// Only a zero reward is skipped here; other amounts go on.
		if (rewardAmount == 0)
		{
			return;
		}
		
		// Without a store receipt the buy is reported as a plain buy-in. With one, it goes to
		// IapPlay with quantity 1 plus the receipt and signature.
		if (string.IsNullOrEmpty(storeReceipt))
		{
			SwrveComponent.SDK.BuyIn(rewardCurrency, rewardAmount, localCost, localCurrency, paymentProvider);
		}
		else
		{
			var rewards = new IapRewards(rewardCurrency, rewardAmount);
			SwrveComponent.SDK.IapPlay(1, productId, localCost, localCurrency, rewards, storeReceipt, storeSignature);
		}
	}

	public void SubmitCurrencyEarned(string currency, int amount)
	{
		// Zero or negative amounts are not reported.
		if (amount > 0)
		{
			SwrveComponent.SDK.CurrencyGiven(currency, amount);
		}
	}

	public void OnSessionEnding()
	{
	}

	public string GetNamedEventJson( AnalyticsEvent analyticsEvent )
	{
		return string.Empty;
	}
	
	public void Dispose()
	{
		AbTestContainer.AbTestDataChanged -= QueueUpAbTestDataChanged;
	}

    /// <summary>
    /// Below 100 it adds 0.5 and truncates, so 42.5 gives 43. Otherwise szExp becomes the smallest
    /// power of ten above x, and x is rounded to a multiple of szExp/200. For 12345, szExp is
    /// 100000, floor(24.69+0.5) is 25, and 0.005*100000*25 gives 12500.
    /// </summary>
    public static long RoundIt(double i_x)
    {
        if(i_x < 100)
        {
            return (long)(i_x + 0.5);
        }
        double szExp = 1.0;
        while(i_x>=szExp){
            szExp *= 10;
        }
        double szConv = 0.005 * szExp * Math.Floor(200 * i_x / szExp + 0.5);
        return (long)szConv;
    }
}
