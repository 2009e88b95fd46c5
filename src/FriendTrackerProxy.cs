/*
 * Gathers the local player's and friends' progress, avatars, weekly endless scores, crown awards
 * and daily gifts behind one singleton component. Awake builds each collaborator from an inspector
 * factory, or adds a fallback component to the same GameObject. Callers then drive
 * StartBackgroundLoading, which throttles friend list reloads to one per ten minutes and schedules
 * RefreshFriendProgress to repeat every 181 seconds. Loaders call back into LoadedFriend,
 * OnFriendListLoaded and OnFriendProgressLoaded, which fill friendList and raise OnFriendLoaded.
 * Update picks last week's crown winner once a load has flagged it and every friend has an avatar.
 * serverNow shifts device UTC by an offset learned from the local player's server timestamp, and
 * weekly reset times are derived from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Other code reaches this class through SingletonBehaviour's Instance, and GetTimeUntilNextReset
/// reads its own settings through Instance as well.
/// </summary>
public class FriendTrackerProxy : SingletonBehaviour<FriendTrackerProxy> 
{		
	#region Inspector Variables
	/// <summary>
	/// If a factory is left unassigned, Awake adds a fallback component instead. FriendLoader and
	/// ProgressAuthenticator have no fallback: without FriendLoader no friend loader is built at
	/// all, not even the offline one.
	/// </summary>
	public ProgressLoaderFactoryInterface ProgressLoader;
	public FriendLoaderFactoryInterface FriendLoader;
	public FriendAvatarLoaderFactoryInterface AvatarLoader;
	public ProgressSaverFactoryInterface ProgressSaver;
	public ProgressSaverFactoryInterface WeeklyProgressSaver;
	public ProgressSaverFactoryInterface GiftSendRequestProgressSaver;
	public GiftClaimRequestSaverAmazonFactory GiftClaimRequestProgressSaver;
	public ProgressAuthenticatorFactoryInterface ProgressAuthenticator;
	public FriendProgressCrownsTrackerFactory CrownsTracker;
	public DailyGiftTrackerFactory GiftTracker;
	/// <summary>
	/// Consulted only when FriendLoader is also assigned and ShouldUseOfflineFriends returns true.
	/// </summary>
	public FriendLoaderFactoryInterface FriendLoaderOffline;
	public ProgressLoaderFactoryInterface ProgressLoaderOffline;
	#endregion
	
	/// <summary>
	/// Filled once in Awake. ProgressAuthenticatorInstance stays null when no authenticator factory
	/// is set, and it is passed on unchanged to every loader and saver call.
	/// </summary>
	private ProgressSaverInterface			ProgressSaverInstance;
	private ProgressSaverInterface			WeeklyProgressSaverInstance;
	private ProgressSaverInterface			GiftSendRequestSaverInstance;
	private GiftClaimRequestSaverAmazon		GiftClaimRequestSaverInstance;
	private ProgressLoaderInterface			ProgressLoaderInstance;
	private FriendLoaderInterface			FriendLoaderInstance;	
	private FriendAvatarLoaderInterface		AvatarLoaderInstance;
	private ProgressAuthenticatorInterface	ProgressAuthenticatorInstance;
	private FriendProgressCrownsTracker		CrownsTrackerInstance;
	private DailyGiftTracker				GiftTrackerInstance;
	
	#region Events
	//Friends tracking	
	public Action<FriendProgressItem> OnFriendLoaded = (a) => {};
	public Action<FriendProgressItem> OnAvatarUpdated = (a) => {};
	public Action OnAllAvatarsUpdated = () => {};
	
	//Give/Receive Gifts tracking
	public Action<int> OnGiftClaimSuccess = (a) => {};
	public Action<int> OnGiftClaimFail = (a) => {};

	#endregion
	
	/// <summary>
	/// Starting one full delay in the past makes the first throttle check pass at once. The static
	/// delays used here are initialised before any instance field, even though they are declared
	/// further down.
	/// </summary>
	private DateTime LastRequestedBackgroundLoad = DateTime.UtcNow - BackgroundLoadRequestDelay;
	private DateTime LastRequestedProgressLoad = DateTime.UtcNow - ProgressLoadRequestDelay;
	/// <summary>
	/// Zero until OnFriendProgressLoaded receives the local player's progress with a real server
	/// timestamp.
	/// </summary>
	private TimeSpan serverDeltaFromNow = TimeSpan.Zero;
	
	/// <summary>
	/// The time left until reset shrinks between calls, so a larger new value means a weekly
	/// boundary was crossed. Example: the last value seen is 5 minutes, the boundary passes, and
	/// the new value is about 167h55m, so a reset is detected. Because this starts at zero, the
	/// first check after launch always counts as a reset.
	/// </summary>
	private TimeSpan LastSeenTimeUntilNextReset = TimeSpan.Zero;
	
	private static readonly TimeSpan BackgroundLoadRequestDelay = TimeSpan.FromMinutes(10.0d);
	private static readonly TimeSpan ProgressLoadRequestDelay = TimeSpan.FromMinutes(3.0d);
	
    /// <summary>
    /// Device UTC corrected by the measured server offset; used for weekly reset maths and for
    /// weekly submit timestamps.
    /// </summary>
    public DateTime serverNow { get { return DateTime.UtcNow + serverDeltaFromNow; } }
	
	/// <summary>
	/// Set by OnFriendListLoaded and cleared by Logout and ClearFriendsList. It gates both
	/// avatar-completeness checks.
	/// </summary>
	public bool HasFriendListLoaded { get; private set; }
	
	/// <summary>
	/// One entry per playerID, kept unique by LoadedFriend. The local player is never stored here.
	/// </summary>
	private List<FriendProgressItem> friendList = new List<FriendProgressItem>();
	
	public int FriendListCount
	{
		get { return friendList.Count; }
	}
	
	/// <summary>
	/// Wraps the local player's progress item. Awake and Logout replace it with a placeholder from
	/// CreateLocalUser.
	/// </summary>
	private SocialUserIdentifier localUserProgress;
	
	/// <summary>
	/// True from the moment LoadLocalPlayerProgress sends its request until OnFriendProgressLoaded
	/// handles the local player's reply.
	/// </summary>
	public bool IsRequestingLocalPlayerProgress { get; private set; }
	
	public List<string> debugStrings = new List<string>();
	
	#region crown winning info	
	/// <summary>
	/// Set by DetermineLastWeeksCrown. The properties below return empty, null or zero while it is
	/// unset.
	/// </summary>
	private FriendProgressItem crownWinningFriend;
	public string CrownWinningFriendName 
	{
		get 
		{
			if(crownWinningFriend == null)
				return string.Empty;
			else 
				return crownWinningFriend.Name;
		}
	}
	public Texture CrownWinningFriendPortrait 
	{
		get
		{
			if(crownWinningFriend == null)
				return null;
			else
				return crownWinningFriend.ProfileImage;
		}
	}
	public int CrownWinningFriendRecord 
	{ 
		get 
		{
			if(crownWinningFriend == null)
				return 0;
			else
			 	return crownWinningFriend.lastWeeklyEndless;
		}
	}
	/// <summary>
	/// The crown count is looked up by network-qualified ID, so it counts crowns the tracker has
	/// awarded over time, not just this week's.
	/// </summary>
	public int CrownWinningFriendNumCrowns 
	{ 
		get 
		{
			if(crownWinningFriend == null)
				return 0;
			else
				return CrownsTrackerInstance.GetCrownCountForPlayer(crownWinningFriend.PlayerIDWithNetwork);
		}
	}
	public bool HasCrownWinningFriend
	{
		get { return crownWinningFriend != null; }
	}
	public bool ShouldShowCrownPanel
	{
		get { return CrownsTrackerInstance.ShouldShowCrown; }
		set { CrownsTrackerInstance.ShouldShowCrown = value; }
	}
	/// <summary>
	/// Compares object references with the current local item, so it is true only when the local
	/// player won and the local user has not been replaced since.
	/// </summary>
	public bool CrownWinningFriendIsMe
	{
		get { return crownWinningFriend == GetLocalUser(); }
	}
	/// <summary>
	/// Raised by StartBackgroundLoading and by each throttled refresh. Update consumes it once
	/// every friend has an avatar.
	/// </summary>
	private bool shouldDetermineCrownWinner = false;
	#endregion
	
	#region Weekly Leaderboard
	/// <summary>
	/// A fixed UTC anchor. Reset boundaries fall at whole multiples of the reset period after it.
	/// </summary>
	public DateTime WeeklyLeaderboardStartDate { get { return new DateTime (2014, 02, 03, 0, 0, 0, DateTimeKind.Utc); } }
	/// <summary>
	/// Measured in hours. GetTimeUntilNextReset divides the elapsed hours by this value.
	/// </summary>
	public int WeeklyLeaderboardResetPeriod { get { return 168; } } // 168 hours = 7 days
	#endregion
	
	#region Local player rank info
	/// <summary>
	/// Recomputed on every read from the current friend list.
	/// </summary>
	public int LocalPlayerRank { get { return DetermineLocalPlayerRank(); } }
	#endregion
	
	#region Daily Gift Entitlement variables
	public DateTime DailyGiftEntitlementStartDate { get { return new DateTime (2014, 02, 03, 0, 0, 0, DateTimeKind.Utc); } }
	public int DailyGiftEntitlementResetPeriod { get { return 24; } } // 24 hours = 1 day
	#endregion
	
	public bool HasLocalUserProgress
	{
		get { return localUserProgress != null && localUserProgress.myProgress != null; }
	}
	
	/// <summary>
	/// Gift slots are indexed 0 to 2 in the gift tracker and match the three giftNWaiting flags.
	/// </summary>
	public bool Gift1Available { get { return GiftTrackerInstance.CanGiftBeCollected(0); } }
	public bool Gift2Available { get { return GiftTrackerInstance.CanGiftBeCollected(1); } }
	public bool Gift3Available { get { return GiftTrackerInstance.CanGiftBeCollected(2); } }
	public bool Gift1Claiming { get { return GiftTrackerInstance.IsGiftInClaimingStatus(0); } }
	public bool Gift2Claiming { get { return GiftTrackerInstance.IsGiftInClaimingStatus(1); } }
	public bool Gift3Claiming { get { return GiftTrackerInstance.IsGiftInClaimingStatus(2); } }
	
	/// <summary>
	/// True only for the Windows standalone player and the Windows web player.
	/// </summary>
	public bool ShouldUseOfflineFriends ()
	{
		if (Application.platform == RuntimePlatform.WindowsPlayer
		    || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			return true;
		}
		return false;
	}
	
	#region Initialisation
	public void Start()
	{
	}
	
    protected virtual void Init()
    {
		// Rather than start loading friends here, wait until you need to (so after FB login)
    }
	
	/// <summary>
	/// Trivially true for a loaded but empty list. It stays false until the list has finished
	/// loading, even if no friends exist.
	/// </summary>
	public bool AreAllFriendsLoaded() 
	{
		if(!HasFriendListLoaded)
			return false;
		
		foreach(FriendProgressItem friend in friendList)
		{
			if(friend.ProfileImage == null)
				return false;
		}
		
		return true;
	}

    /// <summary>
    /// Builds every collaborator before any load can run. The avatar callback is wired here, so
    /// avatars finishing later still reach AvatarUpdated.
    /// </summary>
    public void Awake()
	{
		Debug.Log ("Friend Progress Tracker singleton Awake() method");
		
		if(FriendLoader != null)
		{
			if (this.ShouldUseOfflineFriends ())
			{
				FriendLoaderInstance = FriendLoaderOffline.ConstructFriendLoader(this, gameObject);
			}
			else
			{
				FriendLoaderInstance = FriendLoader.ConstructFriendLoader(this, gameObject);
			}
		}
		
		if (ProgressLoader != null)
		{
			ProgressLoaderInstance = ProgressLoader.ConstructProgressLoader(gameObject);
		}
		else
		{
			ProgressLoaderInstance = gameObject.AddComponent<ProgressLoaderStub>();
		}
		
		if (AvatarLoader != null)
		{	
			AvatarLoaderInstance = AvatarLoader.CreateLoader(gameObject);
		}
		else
		{
			AvatarLoaderInstance = gameObject.AddComponent<FriendAvatarLoaderFacebook>();
		}
		
		// Avatar loads started by OnFriendProgressLoaded report back through AvatarUpdated.
		AvatarLoaderInstance.SetUpdateCallback(AvatarUpdated);
		
		if (ProgressSaver != null)
		{
			ProgressSaverInstance = ProgressSaver.ConstructProgressSaver(gameObject);
		}
		else
		{
			ProgressSaverInstance = gameObject.AddComponent<ProgressSaverStub>();
		}
		
		if (WeeklyProgressSaver != null)
		{
			WeeklyProgressSaverInstance = WeeklyProgressSaver.ConstructProgressSaver(gameObject);
		}
		else
		{
			WeeklyProgressSaverInstance = gameObject.AddComponent<ProgressSaverStub>();
		}
		
		if (GiftSendRequestProgressSaver != null)
		{
			GiftSendRequestSaverInstance = GiftSendRequestProgressSaver.ConstructProgressSaver(gameObject);
		}
		else
		{
			GiftSendRequestSaverInstance = gameObject.AddComponent<ProgressSaverStub>();
		}
		
		if (GiftClaimRequestProgressSaver != null)
		{
			GiftClaimRequestSaverInstance = GiftClaimRequestProgressSaver.ConstructProgressSaver(gameObject);
		}
		else
		{
			GiftClaimRequestSaverInstance = gameObject.AddComponent<GiftClaimRequestSaverAmazon>();
		}
		
		if (CrownsTracker != null)
		{
			CrownsTrackerInstance = CrownsTracker.ConstructCrownsTracker(gameObject);
		}
		else
		{
			CrownsTrackerInstance = gameObject.AddComponent<FriendProgressCrownsTracker>();
		}
		
		if (GiftTracker != null)
		{
			GiftTrackerInstance = GiftTracker.ConstructGiftTracker(gameObject);
		}
		else
		{
			GiftTrackerInstance = gameObject.AddComponent<DailyGiftTracker>();
		}
		
		if (ProgressAuthenticator != null)
		{
			ProgressAuthenticatorInstance = ProgressAuthenticator.ConstructProgressAuthenticator(gameObject);
		}
		
		// carry over previously logged in player for e.g. during the crown ceremony.
		if (localUserProgress == null)
		{
			localUserProgress = CreateLocalUser();
		}
	}
	
	/// <summary>
	/// Reports each avatar as it arrives. The all-avatars event may fire more than once if further
	/// avatars come in after the set is complete.
	/// </summary>
	private void AvatarUpdated( FriendProgressItem activeFriend )
	{
		OnAvatarUpdated(activeFriend);
		
		if (DoAllFriendsHaveAvatarImages)
			OnAllAvatarsUpdated();
	}
	
	public bool DoAllFriendsHaveAvatarImages
	{
		get
		{
			if(!HasFriendListLoaded)
				return false;
			
			foreach(FriendProgressItem friend in friendList)
			{
				if(friend.ProfileImage == null)
					return false;
			}
			
			return true;
		}
	}
	#endregion
	
	#region Login / Logout
	/// <summary>
	/// Rewinding both timestamps lets the next StartBackgroundLoading reload friends and progress
	/// immediately instead of waiting out the throttles.
	/// </summary>
	public void Logout()
	{
		ProgressAuthenticatorInstance.ClearCredentials();
		LastRequestedBackgroundLoad = DateTime.UtcNow - BackgroundLoadRequestDelay;
		LastRequestedProgressLoad = DateTime.UtcNow - ProgressLoadRequestDelay;
		localUserProgress = CreateLocalUser();
		friendList.Clear();
		HasFriendListLoaded = false;
	}
	#endregion
	
	/// <summary>
	/// Lazily creates the placeholder, so callers always get a non-null local item.
	/// </summary>
	public FriendProgressItem GetLocalUser()
	{
		if (localUserProgress == null)
		{
			localUserProgress = CreateLocalUser();
		}
		
		return localUserProgress.myProgress;
	}
	
	/// <summary>
	/// The placeholder starts with a non-null ProfileImage, so OnFriendProgressLoaded does not
	/// request an avatar for it.
	/// </summary>
	private SocialUserIdentifier CreateLocalUser()
	{
		SocialUserIdentifier defaultLocalUser = new SocialUserIdentifier( new FriendProgressItem("0000000000", "defaultProvider", string.Empty) { ProfileImage = new Texture() } );
		return defaultLocalUser;
	}
	
	#region Main methods / Background Tasks
	/// <summary>
	/// Reloads the friend list when a weekly reset has passed or ten minutes have elapsed. Either
	/// way it makes sure the repeating refresh is running and flags crown evaluation.
	/// </summary>
	public void StartBackgroundLoading()
	{
		bool timeToResetLeaderboards = GetTimeUntilNextReset() > LastSeenTimeUntilNextReset;
		LastSeenTimeUntilNextReset = GetTimeUntilNextReset();
		
		if (timeToResetLeaderboards || 
			(DateTime.UtcNow - LastRequestedBackgroundLoad >= BackgroundLoadRequestDelay))
		{
			LoadLocalPlayerAndAllFriends();
			LastRequestedBackgroundLoad = DateTime.UtcNow;
		}
		
		if (!IsInvoking ("RefreshFriendProgress"))
		{
			// 180 + 1 = 181 seconds. Each repeat lands just past the three-minute throttle, so
			// RefreshFriendProgress's own check still passes.
			float loopRefreshDelayInSeconds = (float) ProgressLoadRequestDelay.TotalSeconds + 1.0f;
			InvokeRepeating ("RefreshFriendProgress", loopRefreshDelayInSeconds, loopRefreshDelayInSeconds);
		}
		shouldDetermineCrownWinner = true;
	} 
	
	/// <summary>
	/// The name request runs only while logged in to Facebook. The friend load runs whenever a
	/// friend loader exists.
	/// </summary>
	public void LoadLocalPlayerAndAllFriends()
	{
		if (FacebookProxy.Instance.IsLoggedIn)
		{
			localUserProgress.RequestCurrentPlayerName();
		}
		
		if (FriendLoaderInstance != null)
		{
			// LoadedFriend receives each friend as it arrives, and OnFriendListLoaded runs once
			// the list is complete.
			FriendLoaderInstance.StartBackgroundLoading(LoadedFriend, OnFriendListLoaded);
		}
	}
	
	public void StopBackgroundLoading()
	{
		if (IsInvoking ("RefreshFriendProgress"))
		{
			CancelInvoke ("RefreshFriendProgress");
		}
	}
	
	/// <summary>
	/// The repeating tick. It reloads server progress for every friend and refreshes the local
	/// player from local game state, throttled to three minutes unless a weekly reset was detected.
	/// </summary>
	public void RefreshFriendProgress()
	{
		bool timeToResetLeaderboards = GetTimeUntilNextReset() > LastSeenTimeUntilNextReset;
		LastSeenTimeUntilNextReset = GetTimeUntilNextReset();
		
		if (DateTime.UtcNow - LastRequestedProgressLoad >= ProgressLoadRequestDelay || 
			timeToResetLeaderboards)
		{
			foreach (FriendProgressItem item in friendList)
			{
				// Replies come back through FriendDetailsRefreshed, which only raises
				// OnFriendLoaded. Unlike OnFriendProgressLoaded, it starts no avatar load, gift
				// update or server offset change.
				ProgressLoaderInstance.LoadProgress(ProgressAuthenticatorInstance, localUserProgress, item, FriendDetailsRefreshed);
			}
			RefreshLocalProgress(GetLocalUser());
			LastRequestedProgressLoad = DateTime.UtcNow;
			shouldDetermineCrownWinner = true;
		}
	}
	
	public void FriendDetailsRefreshed(FriendProgressItem activeFriend, bool hasProgress)
	{
		OnFriendLoaded(activeFriend);
	}
	
	/// <summary>
	/// Copies the endless record and the latest completed district, tower and floor from local game
	/// state, not from the server.
	/// </summary>
	public void RefreshLocalProgress(FriendProgressItem activeFriend)
	{
		activeFriend.maxEndless = CustomisationPlayer.GetPersistentInstance().EndlessHighestLevel;
		
		activeFriend.maxDistrict = SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex;
		activeFriend.maxTower = SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex;
		activeFriend.maxFloor = SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex;
		
		OnFriendLoaded(activeFriend);
	}
	
	/// <summary>
	/// Applies the three server gift flags to the tracker. Any slot not waiting has its pending
	/// claim cancelled.
	/// </summary>
	public void RefreshGiftEligibility ()
    {
		if (localUserProgress.myProgress.gift1Waiting)
			GiftTrackerInstance.MarkGiftEligible(0);
		else
			GiftTrackerInstance.CancelClaimGift(0);
		if (localUserProgress.myProgress.gift2Waiting)
			GiftTrackerInstance.MarkGiftEligible(1);
		else
			GiftTrackerInstance.CancelClaimGift(1);
		if (localUserProgress.myProgress.gift3Waiting)
			GiftTrackerInstance.MarkGiftEligible(2);
		else
			GiftTrackerInstance.CancelClaimGift(2);
	}
	
	/// <summary>
	/// A duplicate playerID keeps the existing entry, but the event is still raised with the newly
	/// loaded item, which is not stored.
	/// </summary>
	public void LoadedFriend (FriendProgressItem loadedFriendItem)
	{
		FriendProgressItem existingFriend = friendList.Find(delegate (FriendProgressItem friendItem) 
		{
			return friendItem.playerID == loadedFriendItem.playerID;
		} );
		if (existingFriend == null)
		{
			friendList.Add (loadedFriendItem);
		}
		OnFriendLoaded (loadedFriendItem);
	}
	
	/// <summary>
	/// The list counts as loaded even when the three-minute throttle skips the progress requests
	/// below.
	/// </summary>
	public void OnFriendListLoaded()
	{
		HasFriendListLoaded = true;
		if (DateTime.UtcNow - LastRequestedProgressLoad < ProgressLoadRequestDelay)
		{
			return;
		}
		
		LoadLocalPlayerProgress();
		LoadFriendProgress(friendList);
		LastRequestedProgressLoad = DateTime.UtcNow;
		// Analytics receives the friend count, with zero sent as -1.
		Int32 numFriends = friendList.Count;
		// analytics constant for 0 friends is -1.
		if (numFriends == 0) 
		{
			numFriends = -1;
		}
        AnalyticsSubmitter.Instance.Submit(new ConnectedFriendsUserUpdateAnalyticsEvent(
            new AnalyticsAttributes.ConnectedFriends(numFriends)));
	}
	
	/// <summary>
	/// Replies go through OnFriendProgressLoaded, which may start avatar loads.
	/// </summary>
	public void LoadFriendProgress(List<FriendProgressItem> friends)
	{
		foreach (FriendProgressItem item in friends)
		{
			ProgressLoaderInstance.LoadProgress(ProgressAuthenticatorInstance, localUserProgress, item, OnFriendProgressLoaded);
		}
	}
	
	public void LoadLocalPlayerProgress()
	{
		IsRequestingLocalPlayerProgress = true;
		ProgressLoaderInstance.LoadProgress(ProgressAuthenticatorInstance, localUserProgress, localUserProgress.myProgress, OnFriendProgressLoaded);
	}
	
	/// <summary>
	/// Handles both friends and the local player. The local-only branch matches by object
	/// reference, so it runs only for the current local item.
	/// </summary>
	private void OnFriendProgressLoaded(FriendProgressItem activeFriend, bool hasProgress)
	{
		if (activeFriend.ProfileImage == null)
		{
			AvatarLoaderInstance.LoadAvatarImage(activeFriend);
		}
		OnFriendLoaded(activeFriend);
		if (activeFriend == this.GetLocalUser())
		{
			RefreshGiftEligibility();
			// MinValue means no server time was supplied. Example: server time 12:00:30 with
			// device UTC at 12:00:00 gives an offset of +30s, and serverNow then runs 30 seconds
			// ahead of the device clock.
			if (activeFriend.serverTimestamp != DateTime.MinValue)
            {
                serverDeltaFromNow = activeFriend.serverTimestamp - DateTime.UtcNow;
            }
			IsRequestingLocalPlayerProgress = false;
		}
	}
	
	/// <summary>
	/// Fills in local game progress, then handles the item as a completed progress load. Gift and
	/// offset updates apply only if it is the current local item.
	/// </summary>
	public void OnLocalUserIDLoaded(FriendProgressItem localPlayerItem)
	{
		localPlayerItem.maxEndless = CustomisationPlayer.GetPersistentInstance().EndlessHighestLevel;
		localPlayerItem.maxDistrict = SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex;
		localPlayerItem.maxTower = SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex;
		localPlayerItem.maxFloor = SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex;
		
		OnFriendProgressLoaded (localPlayerItem, true);
	}
	#endregion
	
	#region Utilities and Convenience Methods
	/// <summary>
	/// Returns the live list, so changes made by callers change tracker state. AllFriends returns a
	/// copy.
	/// </summary>
	public List<FriendProgressItem> FriendList()
	{
		return friendList; 
	}
	
	/// <summary>
	/// This filter and the two below also require HasProgress. FriendsWithEndless checks only
	/// maxEndless.
	/// </summary>
	public List<FriendProgressItem> FriendsInDistrict(int District)
	{
		List<FriendProgressItem> result = new List<FriendProgressItem>();
		foreach (FriendProgressItem item in friendList)
		{
			if ((item.maxDistrict == District) && (item.HasProgress()))
			{
				result.Add (item);	
			}
		}	
		return result;
	}
	
	public List<FriendProgressItem> FriendsInTower(int District, int Tower)
	{
		List<FriendProgressItem> result = new List<FriendProgressItem>();
		foreach (FriendProgressItem item in friendList)
		{
			if ((item.maxDistrict == District) && (item.maxTower == Tower) && (item.HasProgress()))
			{
				result.Add (item);	
			}
		}	
		return result;
	}
	
	public List<FriendProgressItem> FriendsInFloor(int District, int Tower, int Floor)
	{
		List<FriendProgressItem> result = new List<FriendProgressItem>();
		foreach (FriendProgressItem item in friendList)
		{
			if ((item.maxDistrict == District) &&
				(item.maxTower == Tower) &&
				(item.maxFloor == Floor) &&
				(item.HasProgress()))
			{
				result.Add (item);	
			}
		}	
		return result;
	}
	
	public List<FriendProgressItem> FriendsWithEndless()
	{
		List<FriendProgressItem> result = new List<FriendProgressItem>();
		foreach (FriendProgressItem item in friendList)
		{
			if (item.maxEndless > 0)
			{
				result.Add (item);	
			}
		}	
		return result;
	}
	
	/// <summary>
	/// Only friends with a positive weekly score whose weekly info is still valid.
	/// AnyFriendsOnStreet and GetFriendOnStreet search this list.
	/// </summary>
	public List<FriendProgressItem> FriendsWithWeeklyEndless()
	{
		List<FriendProgressItem> result = new List<FriendProgressItem>();
		foreach (FriendProgressItem item in friendList)
		{
			if (item.weeklyEndless > 0 && item.IsWeeklyInfoValid())
			{
				result.Add (item);	
			}
		}	
		return result;
	}
	
	public List<FriendProgressItem> AllFriends()
	{
		List<FriendProgressItem> copy = new List<FriendProgressItem>(friendList);
		return copy;
	}
	
	public List<FriendProgressItem> FriendsWithLastWeeksEndless()
	{
		List<FriendProgressItem> result = new List<FriendProgressItem>();
		foreach (FriendProgressItem item in friendList)
		{
			if (item.lastWeeklyEndless > 0 && item.IsLastWeeksInfoValid())
			{
				result.Add (item);	
			}
		}
		return result;
	}
	
	public bool AnyFriendsOnStreet(int streetNumber)
	{
		List<FriendProgressItem> weeklyEndlessFriends = FriendsWithWeeklyEndless();
		foreach(FriendProgressItem friend in weeklyEndlessFriends)
		{
			if (friend.weeklyEndless == streetNumber)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the first match. When nothing matches it returns a new placeholder item, never null.
	/// </summary>
	public FriendProgressItem GetFriendOnStreet(int streetNumber)
	{
		List<FriendProgressItem> weeklyEndlessFriends = FriendsWithWeeklyEndless();
		foreach(FriendProgressItem friend in weeklyEndlessFriends)
		{
			if (friend.weeklyEndless == streetNumber)
				return friend;
		}
		return new FriendProgressItem("invalidID", "invalidProvider", "invalidName");
	}
	
	/// <summary>
	/// Rank is 1 plus the number of entries ahead of the local player in descending order. The
	/// local player is appended last and the sort is stable, so friends who tie rank ahead.
	/// Example: friends at 30 and 20 with the local player at 20 orders as 30, 20, 20, which gives
	/// rank 3.
	/// </summary>
	private int DetermineLocalPlayerRank()
	{
		List<FriendProgressItem> endlessFriends = FriendsWithEndless();
		FriendProgressItem localFriend = GetLocalUser();
		endlessFriends.Add (localFriend);
		List<FriendProgressItem> rankedList = endlessFriends.OrderByDescending(x => x.maxEndless).ToList();
		int localFriendRank = 1;
		foreach (FriendProgressItem item in rankedList)
		{
			if (!item.playerID.Equals (localFriend.playerID))
			{
				localFriendRank++;
				continue;
			}
			break;
		}
		return localFriendRank;
	}
	
	/// <summary>
	/// The winner is the first entry after an ascending sort by each item's last-week sort string.
	/// The local player competes only when their last-week info is valid.
	/// </summary>
	public void DetermineLastWeeksCrown()
	{
		List<FriendProgressItem> lastWeekFriends = FriendsWithLastWeeksEndless();
				
		FriendProgressItem localFriend = GetLocalUser();
		if (localFriend.IsLastWeeksInfoValid())
		{
			lastWeekFriends.Add (localFriend);
		}
		
		if (lastWeekFriends.Count == 0)
			return;
		
		List<FriendProgressItem> rankedList = lastWeekFriends.OrderBy(x => x.GetLastWeeksEndlessSortString ()).ToList();
		FriendProgressItem crownWinner = rankedList[0];
		
		// A crown is awarded and the reset notification scheduled at most once per week, as
		// decided by the crowns tracker. The winner is still recorded on every call.
		if (!CrownsTrackerInstance.LastCrownAwardedThisWeek())
		{
			if (crownWinner != null)
				CrownsTrackerInstance.AwardCrown(crownWinner.PlayerIDWithNetwork);
			
			ScheduleWeeklyResetNotification();
		}
		
		crownWinningFriend = crownWinner;
	}
	
	/// <summary>
	/// The notification fires after the remaining seconds until the next weekly boundary.
	/// </summary>
	private void ScheduleWeeklyResetNotification()
	{
		TimeSpan timeRemaining = GetTimeUntilNextReset();
		float remainingTimeInSeconds = (float)timeRemaining.TotalSeconds;
		SingletonBehaviour<FrontendLocalNotificationManager>.Instance.CreateNotification("weeklyLeaderboardReset", remainingTimeInSeconds);
	}
	
	/// <summary>
	/// Example: 170 hours after the anchor gives 170/168, truncated to one past period. The next
	/// reset is then at 2 × 168 = 336 hours, so 166 hours remain.
	/// </summary>
	public TimeSpan GetTimeUntilNextReset()
	{
		TimeSpan timeSinceStart = SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow - WeeklyLeaderboardStartDate;
		
		int pastResetPeriods = (int) (timeSinceStart.TotalHours / SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardResetPeriod);
		
		TimeSpan nextResetSpan = TimeSpan.FromHours( (pastResetPeriods + 1) * SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardResetPeriod  );
		DateTime nextReset  = WeeklyLeaderboardStartDate + nextResetSpan;
		
		TimeSpan resetDelta = nextReset - SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow;
		
		return resetDelta;
	}
	
	/// <summary>
	/// Crown evaluation waits until avatars are complete, so the winner's portrait is available
	/// when the crown panel reads it.
	/// </summary>
	void Update()
	{
		if(DoAllFriendsHaveAvatarImages && shouldDetermineCrownWinner)
		{
			DetermineLastWeeksCrown();
			shouldDetermineCrownWinner = false;
		}
	}
	#endregion
	
	#region save progress	
	/// <summary>
	/// Writes district, tower and floor onto the local item, then saves the whole local progress.
	/// </summary>
	public void SaveProgress(int city, int district, int tower, int floor, bool firstComplete)
	{
		GetLocalUser().maxDistrict = district;
		GetLocalUser().maxTower = tower;
		GetLocalUser().maxFloor = floor;
		ProgressSaverInstance.SaveProgress(ProgressAuthenticatorInstance, localUserProgress);
	}
	
	public void SaveEndlessProgress(int endlessProgress)
	{
		GetLocalUser().maxEndless = endlessProgress;
        ProgressSaverInstance.SaveProgress(ProgressAuthenticatorInstance, localUserProgress);
	}
	
	/// <summary>
	/// The submit time is stamped with server-corrected time, not raw device time.
	/// </summary>
	public void SaveWeeklyEndlessProgress(int maxEndless, int enemiesKilled, int perksUsed)
	{
		GetLocalUser().weeklyEndless = maxEndless;
		GetLocalUser().weeklyEndlessEnemiesKilled = enemiesKilled;
		GetLocalUser().weeklyEndlessPerksUsed = perksUsed;
		GetLocalUser().weeklyEndlessSubmitTimestamp = SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow;
        WeeklyProgressSaverInstance.SaveProgress(ProgressAuthenticatorInstance, localUserProgress);
	}
	
	public void SanityCheckGiftList ()
	{
		GiftTrackerInstance.SanityCheckGiftedList();
	}
	
	public bool HasFriendBeenGiftedToday(FriendProgressItem whichFriend)
	{
		return GiftTrackerInstance.HasFriendBeenGiftedToday(whichFriend.PlayerIDWithNetwork);
	}
	
	// Can only be used to test for the local player, nobody else.
	public bool IsLocalPlayer (FriendProgressItem item)
	{
		return item == GetLocalUser ();
	}
	
	/// <summary>
	/// Returns false if this friend has already been gifted today. The tracker records the gift
	/// before the save is sent, and the friend ID is set on the saver before SaveProgress runs.
	/// </summary>
	public bool RequestGiftSend(FriendProgressItem whichFriend)
	{
		if (GiftTrackerInstance.HasFriendBeenGiftedToday(whichFriend.PlayerIDWithNetwork))
			return false;
		// The as-cast yields null for any other saver type, including the ProgressSaverStub
		// fallback added in Awake. No gift is sent in that case.
		GiftSendRequestSaverAmazon giftSendRequestSaverAmazon = GiftSendRequestSaverInstance as GiftSendRequestSaverAmazon;
		if (giftSendRequestSaverAmazon == null)
			return false;
		GiftTrackerInstance.SendGiftToFriend(whichFriend.PlayerIDWithNetwork);
		giftSendRequestSaverAmazon.SetCurrentFriendID(whichFriend.PlayerIDWithNetwork);
    	giftSendRequestSaverAmazon.SaveProgress(ProgressAuthenticatorInstance, localUserProgress);
		return true;
	}
	
	/// <summary>
	/// Always returns true. The real result arrives later through GiftCollectSucceeded or
	/// GiftCollectFailed, and the slot shows as claiming until then.
	/// </summary>
	public bool RequestGiftCollect(int whichGift)
	{
		GiftTrackerInstance.StartClaimGift(whichGift);
		GiftClaimRequestSaverInstance.SaveProgress(ProgressAuthenticatorInstance, localUserProgress, whichGift, GiftCollectSucceeded, GiftCollectFailed);
		return true;
	}
	
	public void GiftCollectSucceeded (int whichGift)
	{
		Debug.Log ("Collected gift: "+whichGift);
		GiftTrackerInstance.FinishClaimGift(whichGift);
		if (null != OnGiftClaimSuccess) OnGiftClaimSuccess (whichGift);
	}
	
	/// <summary>
	/// Puts the slot back to eligible so the player can try the claim again.
	/// </summary>
	public void GiftCollectFailed (int whichGift)
	{
		GiftTrackerInstance.MarkGiftEligible (whichGift);
		if (null != OnGiftClaimFail) OnGiftClaimFail (whichGift);
	}
		
	public static bool UseFriendProgressList ()
	{
		return true;
	}
	
	/// <summary>
	/// Unlike Logout, this keeps the credentials, the local user and the throttle timestamps.
	/// </summary>
	public void ClearFriendsList ()
	{
		friendList.Clear();
		HasFriendListLoaded = false;
	}
	#endregion
	
	/// <summary>
	/// Only collects messages in the public list; this class never reads them.
	/// </summary>
	public void AddDebugString( string inMessage )
	{
		debugStrings.Add( inMessage );
	}
}
