/*
 * Fetches the player's friend list through FacebookProxy with the id, name and installed fields.
 * It turns each usable entry into a FriendProgressItem, reports it through the per-friend
 * callback, and then signals completion. StartBackgroundLoading stores both callbacks before
 * issuing the request, and because RequestFriendList stays true, each start issues a new request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendLoaderFacebook : MonoBehaviour, FriendLoaderInterface
{
	private Action OnFriendsLoadComplete = delegate()
	{
	};

	private Action<FriendProgressItem> FriendLoaded = delegate(FriendProgressItem a)
	{
	};

	private Texture defaultProfileImage;

	private bool LoadingActive;

	private bool RequestFriendList = true;

	private bool useUninstalledFriends;

	public void Init(Texture inTexture)
	{
		this.defaultProfileImage = inTexture;
	}

	public void StartBackgroundLoading(Action<FriendProgressItem> inFriendLoaded, Action inProgressComplete)
	{
		this.FriendLoaded = inFriendLoaded;
		this.OnFriendsLoadComplete = inProgressComplete;
		this.LoadingActive = true;
		if (this.RequestFriendList)
		{
			this.RequestInitialFriendList();
		}
	}

	public void StopBackgroundLoading()
	{
		this.LoadingActive = false;
	}

	protected void RequestInitialFriendList()
	{
		FacebookProxy.Instance.StartGetProfileData("friends", new string[]
		{
			"id",
			"name",
			"installed"
		}, new Action<IDictionary>(this.OnGetProfileDataCompleted));
	}

	private void OnGetProfileDataCompleted(IDictionary dict)
	{
		// A null response, or a data value that is not a List<object>, still fires the completion
		// callback, with no friends reported.
		List<object> list = (dict == null) ? null : (dict["data"] as List<object>);
		if (dict == null || list == null)
		{
			this.OnFriendsLoadComplete();
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			// Entries that are not string-keyed dictionaries are skipped.
			Dictionary<string, object> friendData = list[i] as Dictionary<string, object>;
			if (friendData != null)
			{
				string friendId = friendData["id"] as string;
				string friendName = friendData["name"] as string;
				// Only entries that contain an installed key are kept, unless
				// useUninstalledFriends is set; the key's value is not checked.
				if (friendData.ContainsKey("installed") || this.useUninstalledFriends)
				{
					FriendProgressItem friendItem = new FriendProgressItem(friendId, "fb", friendName);
					this.FriendLoaded(friendItem);
				}
			}
		}
		this.OnFriendsLoadComplete();
	}
}
