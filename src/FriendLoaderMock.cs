/*
 * Offline friend source configured as an asset. The factory holds a list of friends, each with a
 * delay, and constructs a FriendLoaderMock on the owner. After StartBackgroundLoading, Update
 * accumulates frame time, reports each friend whose delay has elapsed, and calls the completion
 * callback once none are left. The progressList argument is not used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FriendLoaderMockItem
{
    /// <summary>
    /// Seconds after StartBackgroundLoading; zero or less is delivered on the first Update.
    /// </summary>
    public float TimeToLoad;
    public FriendProgressItem FriendProgressItem;
}

public class FriendLoaderMockFactory : FriendLoaderFactoryInterface
{
	/// <summary>
	/// Empty by default, in which case the first Update after starting reports completion straight
	/// away.
	/// </summary>
	public FriendLoaderMockItem[] FriendItemList = new FriendLoaderMockItem[0];
    public override FriendLoaderInterface ConstructFriendLoader( FriendTrackerProxy progressList, GameObject inOwner )
    {
    	FriendLoaderMock loader = inOwner.AddComponent<FriendLoaderMock>();
    	loader.Init( this );
        return loader;
    }
}

/// <summary>
/// Offline friend source: hands over each friend of the factory's list once its TimeToLoad has
/// passed, then reports the list complete.
/// </summary>
public class FriendLoaderMock : MonoBehaviour, FriendLoaderInterface
{
	private FriendLoaderMockFactory parameters;

	/// <summary>
	/// Empty delegates, so the callbacks are not null before the first StartBackgroundLoading.
	/// </summary>
	private Action<FriendProgressItem> friendLoaded = delegate(FriendProgressItem a) {};

	private Action loadComplete = delegate() {};

	private List<FriendLoaderMockItem> pendingItems = new List<FriendLoaderMockItem>();

	private float timeLoading;

	private bool isLoading;

	public void Init(FriendLoaderMockFactory inParams)
	{
		parameters = inParams;
	}

	/// <summary>
	/// Starts the list again from the beginning, timed from this call.
	/// </summary>
	public void StartBackgroundLoading(Action<FriendProgressItem> inFriendLoaded, Action inLoadComplete)
	{
		friendLoaded = inFriendLoaded;
		loadComplete = inLoadComplete;
		// Copies the array into a new list, so removing delivered items leaves the factory's list
		// intact for later runs.
		pendingItems = new List<FriendLoaderMockItem>(parameters.FriendItemList);
		timeLoading = 0.0f;
		isLoading = true;
	}

	private void Update()
	{
		if (!isLoading)
		{
			return;
		}

		timeLoading += Time.deltaTime;

		// Collected before removing, so the list is not modified while it is searched. With delays
		// 0.5 and 1.0 and frame totals 0.4, 0.7 and 1.1, the first frame reports none, the second
		// reports friend one, and the third reports friend two and completion.
		List<FriendLoaderMockItem> loadedItems = pendingItems.FindAll(item => item.TimeToLoad <= timeLoading);
		foreach (FriendLoaderMockItem item in loadedItems)
		{
			pendingItems.Remove(item);
			friendLoaded(item.FriendProgressItem);
		}

		// isLoading is cleared first, so loadComplete runs once per load.
		if (pendingItems.Count == 0)
		{
			isLoading = false;
			loadComplete();
		}
	}
}
