using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook holds no game progress to read back (ProgressSaverFacebook sends none), so every
/// request is answered on the next Update with the friend unchanged and no progress found.
/// </summary>
public class ProgressLoaderFacebook : MonoBehaviour, ProgressLoaderInterface
{
	private ProgressLoaderFacebookFactory parameters;

	private List<KeyValuePair<FriendProgressItem, Action<FriendProgressItem, bool>>> pendingRequests = new List<KeyValuePair<FriendProgressItem, Action<FriendProgressItem, bool>>>();

	public void Init(ProgressLoaderFacebookFactory inParams)
	{
		this.parameters = inParams;
	}

	public void LoadProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer, FriendProgressItem friend, Action<FriendProgressItem, bool> completeCallback)
	{
		this.pendingRequests.Add(new KeyValuePair<FriendProgressItem, Action<FriendProgressItem, bool>>(friend, completeCallback));
	}

	private void Update()
	{
		// Taken out before the callbacks run, so a callback that asks again is answered next frame.
		List<KeyValuePair<FriendProgressItem, Action<FriendProgressItem, bool>>> answered = this.pendingRequests;
		this.pendingRequests = new List<KeyValuePair<FriendProgressItem, Action<FriendProgressItem, bool>>>();

		foreach (KeyValuePair<FriendProgressItem, Action<FriendProgressItem, bool>> request in answered)
		{
			if (request.Value != null)
			{
				request.Value(request.Key, false);
			}
		}
	}
}
