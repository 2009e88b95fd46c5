/*
 * Tracks gift-claim posts to a player store. SaveProgress wraps each claim in a container holding
 * its poster, authenticator, callbacks and slot ID, queues it and sends it at once. Update then
 * polls each pending poster every frame. On success, failure or not-authenticated, it fires the
 * matching callback with the slot ID and drops the container. SetURL must be called before
 * SaveProgress, because the URL is read when the poster is created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftClaimRequestSaverAmazon : MonoBehaviour
{
	private string playerStoreURL;

	private List<ClaimRequestContainer> requests = new List<ClaimRequestContainer>();

	public void SetURL(string url)
	{
		this.playerStoreURL = url;
	}

	private void Update()
	{
		// Finished containers are gathered here and removed after the loop, so the list is not
		// changed while it is being indexed.
		List<ClaimRequestContainer> list = new List<ClaimRequestContainer>();
		for (int i = 0; i < this.requests.Count; i++)
		{
			ClaimRequestContainer claimRequestContainer = this.requests[i];
			// Any other status from Update leaves the container queued, to be polled again next
			// frame.
			if (claimRequestContainer.saver != null)
			{
				ProgressSaveStatus progressSaveStatus = claimRequestContainer.saver.Update();
				switch (progressSaveStatus)
				{
				case ProgressSaveStatus.SaveSucceeded:
					claimRequestContainer.saver = null;
					if (claimRequestContainer.successCallback != null)
					{
						claimRequestContainer.successCallback(claimRequestContainer.slotId);
					}
					list.Add(claimRequestContainer);
					break;
				case ProgressSaveStatus.SaveFailed:
					claimRequestContainer.saver = null;
					if (claimRequestContainer.failureCallback != null)
					{
						claimRequestContainer.failureCallback(claimRequestContainer.slotId);
					}
					list.Add(claimRequestContainer);
					break;
				// A not-authenticated result clears the stored credentials, then reports failure
				// through the same callback as an ordinary failed claim.
				case ProgressSaveStatus.SaveNotAuthenticated:
					claimRequestContainer.saver = null;
					if (claimRequestContainer.authenticator != null)
					{
						claimRequestContainer.authenticator.ClearCredentials();
					}
					if (claimRequestContainer.failureCallback != null)
					{
						claimRequestContainer.failureCallback(claimRequestContainer.slotId);
					}
					list.Add(claimRequestContainer);
					break;
				}
			}
		}
		foreach (ClaimRequestContainer toRemove in list)
		{
			// Removal is by reference, so only the exact containers that finished are dropped.
			this.requests.Remove(toRemove);
		}
	}

	public void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer, int slotId, Action<int> successCallback, Action<int> failureCallback)
	{
		GiftClaimRequestSaverAmazon.ClaimRequestContainer claimRequestContainer = new GiftClaimRequestSaverAmazon.ClaimRequestContainer();
		claimRequestContainer.saver = new PostGiftClaimRequestToAmazonUsingURL(this.playerStoreURL, slotId);
		claimRequestContainer.authenticator = authenticator;
		claimRequestContainer.successCallback = successCallback;
		claimRequestContainer.failureCallback = failureCallback;
		claimRequestContainer.slotId = slotId;
		// The container is queued before sending, so a poster that finishes immediately is still
		// picked up by the next Update.
		this.requests.Add(claimRequestContainer);
		claimRequestContainer.saver.SendProgress(authenticator, localPlayer);
	}

	/// <summary>
	/// Per-request state; slotId is passed to whichever callback fires, so the caller knows which
	/// claim finished.
	/// </summary>
	private class ClaimRequestContainer
	{
		public PlayerProgressionPoster saver;

		public int slotId;

		public Action<int> successCallback;

		public Action<int> failureCallback;

		public ProgressAuthenticatorInterface authenticator { get; set; }
	}
}
