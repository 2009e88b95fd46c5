using System;

public interface FriendLoaderInterface
{
	/// <summary>
	/// Calls friendLoaded for each friend found and loadComplete once the list is done.
	/// </summary>
	void StartBackgroundLoading(Action<FriendProgressItem> friendLoaded, Action loadComplete);
}
