/*
 * Posts one JSON document, built by a subclass, to a fixed URL and reports the outcome through
 * polling. SendProgress signs in first when the credentials are missing or expired. It then sends
 * a WWW POST with a JSON content type and the credential headers. Update returns SaveInProgress
 * until the request finishes. It then returns SaveNotAuthenticated for an error starting with
 * "403", SaveFailed for any other error, and SaveSucceeded for success.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

abstract public class PostToAmazonUsingPostData : PlayerProgressionPoster 
{
	protected string playerStoreURL;
	protected WWW	www;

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
			return;
		}

		Hashtable headerHash = new Hashtable();
		headerHash.Add("Content-Type", "application/json; charset=utf-8");

		if (authenticator != null)
		{
			Dictionary<string, string> authHeaders = authenticator.CurrentCredentials.CreateHeaders();
			foreach (KeyValuePair<string, string> kvp in authHeaders)
			{
				// Hashtable.Add throws on a duplicate key, so the credential headers must not
				// include Content-Type.
				headerHash.Add(kvp.Key, kvp.Value);
			}
		}

		www	= new WWW( playerStoreURL, Encoding.UTF8.GetBytes(GetSerializedString(localPlayer)), headerHash);
	}

	override public ProgressSaveStatus Update()
	{
		if(www != null && www.isDone)
		{
			ProgressSaveStatus status;

			if (!String.IsNullOrEmpty(www.error))
			{
				status = www.error.StartsWith("403") ? ProgressSaveStatus.SaveNotAuthenticated : ProgressSaveStatus.SaveFailed;
			}
			else
			{
				status = ProgressSaveStatus.SaveSucceeded;
			}

			// Cleared so a finished request is reported once; later polls return SaveInProgress.
			www = null;
			return status;
		}
		return ProgressSaveStatus.SaveInProgress;
	}

	protected abstract string GetSerializedString(SocialUserIdentifier localPlayer);
}

public class PostProgressToAmazonUsingPostData : PostToAmazonUsingPostData
{
	public PostProgressToAmazonUsingPostData( string inURL)
	{
		playerStoreURL	= inURL;
	}

	protected override string GetSerializedString(SocialUserIdentifier localPlayer)
	{
		return localPlayer.myProgress.SerializeToJSON();
	}
}

public class PostWeeklyProgressToAmazonUsingPostData : PostToAmazonUsingPostData
{
	public PostWeeklyProgressToAmazonUsingPostData( string inURL)
	{
		playerStoreURL	= inURL;
	}

	protected override string GetSerializedString(SocialUserIdentifier localPlayer)
	{
		return localPlayer.myProgress.SerializeWeeklyInfoToJSON();
	}
}
