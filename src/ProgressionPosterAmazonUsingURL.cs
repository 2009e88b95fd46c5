/*
 * Sends requests that carry their data in the URL. A subclass supplies a string that is appended
 * directly to the base URL, and the request goes out as a POST with a small zero-filled body.
 * SendProgress signs in first when needed. If the credentials are still invalid afterwards, a flag
 * makes the next Update report SaveFailed once. Update returns SaveInProgress while running,
 * SaveFailed on any error, SaveSucceeded otherwise, and SaveInvalid when nothing was sent.
 * Subclasses send full or weekly progress, a gift to a friend, or a gift-slot claim.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

abstract public class PostToAmazonUsingURL : PlayerProgressionPoster 
{
	protected WWW	www;
	protected string playerStoreURL;
	protected FriendProgressItem item;
	private bool signInFailed;

	override public void SendProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
	{
		if (authenticator != null && !authenticator.HasValidCredentials)
		{
			authenticator.Authenticate(localPlayer, delegate(SocialUserIdentifier outLocalPlayer)
			{
				SendAuthenticatedProgress(authenticator, outLocalPlayer);
			});
		}
		else
		{
			SendAuthenticatedProgress(authenticator, localPlayer);
		}
	}

	protected void SendAuthenticatedProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
	{
		if (authenticator != null && !authenticator.HasValidCredentials)
		{
			// When credentials are still invalid, www stays null and Update reports SaveFailed once.
			signInFailed = true;
			return;
		}

		Hashtable headerHash = new Hashtable();
		headerHash.Add("Content-Type", "application/json; charset=utf-8");

		if (authenticator != null)
		{
			Dictionary<string, string> authHeaders = authenticator.CurrentCredentials.CreateHeaders();
			foreach (KeyValuePair<string, string> kvp in authHeaders)
			{
				headerHash.Add(kvp.Key, kvp.Value);
			}
		}

		string serialisedData = GetSerializedString(localPlayer);
		UnityEngine.Debug.Log("Player store URL: " + playerStoreURL + " Post data: " + serialisedData);
		// GetSerializedString is called a second time here, so it must return the same text on
		// each call. No separator or escaping is added, so the subclass string must already fit
		// the URL, for example by starting with "?".
		string constructedURL = playerStoreURL + GetSerializedString(localPlayer);

		// The body only makes WWW send a POST; its ten zero bytes carry no data.
		www	= new WWW( constructedURL, new byte[10], headerHash);
	}

	override public ProgressSaveStatus Update()
	{
		if(www != null)
		{
			if( www.isDone )
			{
				// A 403 error is not distinguished here and yields SaveFailed, unlike in the JSON
				// poster.
				if( !String.IsNullOrEmpty(www.error) )
				{
					www = null;
					return ProgressSaveStatus.SaveFailed;
				}

				www = null;
				return ProgressSaveStatus.SaveSucceeded;
			}
			return ProgressSaveStatus.SaveInProgress;
		}
		if (signInFailed)
		{
			signInFailed = false;
			return ProgressSaveStatus.SaveFailed;
		}
		return ProgressSaveStatus.SaveInvalid;
	}

	protected abstract string GetSerializedString(SocialUserIdentifier localPlayer);
}

class PostProgressToAmazonUsingURL : PostToAmazonUsingURL
{
	public PostProgressToAmazonUsingURL( string URL)
	{
		playerStoreURL	= URL;
	}

	protected override string GetSerializedString(SocialUserIdentifier localPlayer)
	{
		return localPlayer.myProgress.SerializeToPostData();
	}
}

public class PostGiftSendRequestToAmazonUsingURL : PostToAmazonUsingURL
{
	private string friendID;

	public PostGiftSendRequestToAmazonUsingURL(string inURL, string inFriendID)
	{
		playerStoreURL	= inURL;

		friendID = inFriendID;
	}

	protected override string GetSerializedString(SocialUserIdentifier localPlayer)
	{
		StringBuilder sb = new StringBuilder ();
		sb.Append ("?targetPlayerId=");
		// friendID is appended without escaping.
		sb.Append (friendID);

		return sb.ToString();
	}

}

public class PostGiftClaimRequestToAmazonUsingURL : PostToAmazonUsingURL
{
	private int giftSlotID;

	public PostGiftClaimRequestToAmazonUsingURL(string inURL, int inGiftSlotID)
	{
		playerStoreURL	= inURL;
		
		giftSlotID = inGiftSlotID;
	}

	protected override string GetSerializedString(SocialUserIdentifier localPlayer)
	{
		StringBuilder sb = new StringBuilder ();
		sb.Append ("?slotId=");
		// Slot IDs are sent one-based: gift slot 0 goes out as "?slotId=1".
		sb.Append ((giftSlotID + 1).ToString());

		return sb.ToString();
	}
}

class PostWeeklyProgressToAmazonUsingURL : PostToAmazonUsingURL
{
	public PostWeeklyProgressToAmazonUsingURL( string URL)
	{
		playerStoreURL	= URL;
	}

	protected override string GetSerializedString(SocialUserIdentifier localPlayer)
	{
		return localPlayer.myProgress.SerializeWeeklyInfoToPostData();
	}
}
