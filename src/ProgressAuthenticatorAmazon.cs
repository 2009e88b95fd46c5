/*
 * Fetches time-limited credentials for the local player from a web endpoint and keeps them until
 * they expire or are cleared. Authenticate builds a GET URL from the player's provider name,
 * player ID and auth token. It starts a WWW request only if none is pending and queues the
 * caller's callback. Unity runs Update each frame; it waits for the request to finish and parses
 * the JSON reply into credentials. It then stores the credentials, or null on any failure, and
 * calls every queued callback. Callers must therefore check HasValidCredentials themselves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using Prime31;

public class ProgressAuthenticatorAmazon : MonoBehaviour, ProgressAuthenticatorInterface
{
	public string BaseAmazonUrl { get; set; }

	public IFriendProgressCredentials CurrentCredentials { get; private set; }
	/// <summary>
	/// Valid only while credentials exist and the current UTC time is before their expiry. This is
	/// false before any request and after a failed one.
	/// </summary>
	public bool HasValidCredentials { get { return CurrentCredentials != null && DateTime.UtcNow < CurrentCredentials.ExpiryTimeUtc; } }

	private AuthenticationRequest CurrentlyRunningRequest = null;

	public void ClearCredentials()
	{
		CurrentCredentials = null;
	}

	public void Authenticate(SocialUserIdentifier localPlayer, AuthenticationFinishedDelegate authenticationFinished)
	{
		// With no base URL nothing is sent and the callback is never queued, so the caller is not
		// called back.
		if (string.IsNullOrEmpty(BaseAmazonUrl))
		{
			return;
		}

		FriendProgressItem progress = localPlayer.myProgress;
		// The query values are URL escaped before they are inserted.
		string requestUrl = string.Format("{0}?providerName={1}&providerUserId={2}&providerToken={3}", BaseAmazonUrl, EscapeQueryValue(progress.idProvider), EscapeQueryValue(progress.playerID), EscapeQueryValue(localPlayer.AuthToken));
		
		// Callers that arrive while a request is pending share it. The URL and player given by the
		// later caller are not used.
		if (CurrentlyRunningRequest == null)
		{
			CurrentlyRunningRequest = new AuthenticationRequest(localPlayer, new WWW(requestUrl));
		}
		
		CurrentlyRunningRequest.AddFinishedCallback(authenticationFinished);
	}

	public void Update()
	{
		if (CurrentlyRunningRequest == null 
		 || !CurrentlyRunningRequest.WwwRequest.isDone)
		{
			return;
		}

		ProgressCredentialsAmazon result = ParseCredentialsFromCompletedWww(CurrentlyRunningRequest.WwwRequest);

		if (result != null)
		{
			result.IdProvider = CurrentlyRunningRequest.LocalPlayer.myProgress.idProvider;
			result.PlayerId = CurrentlyRunningRequest.LocalPlayer.myProgress.playerID;
		}
		
		// Assigned even when null, so a failed reply discards any earlier credentials before the
		// callbacks run.
		CurrentCredentials = result;
		
		CurrentlyRunningRequest.Finish();
		// Clearing the slot lets the next Authenticate call start a new request.
		CurrentlyRunningRequest = null;
	}

	private static string EscapeQueryValue(object value)
	{
		return value == null ? string.Empty : Uri.EscapeDataString(value.ToString());
	}

	private void HandleFinishedRequest(AuthenticationRequest request)
	{
		ProgressCredentialsAmazon result = ParseCredentialsFromCompletedWww(request.WwwRequest);

		if (result != null)
		{
			result.IdProvider = request.LocalPlayer.myProgress.idProvider;
			result.PlayerId = request.LocalPlayer.myProgress.playerID;
		}

		CurrentCredentials = result;
	}

	/// <summary>
	/// Returns null unless the request finished without error and the JSON reply has a non-empty
	/// AccessId, a non-empty SecretKey and a parseable ExpiryTimeUtc. A literal "null" body counts
	/// as empty.
	/// </summary>
	private ProgressCredentialsAmazon ParseCredentialsFromCompletedWww(WWW www)
	{
		if (!www.isDone)
		{
			return null;
		}

		if (www.error != null)
		{
			return null;
		}

		string responseText = www.text;

		if (string.IsNullOrEmpty(responseText) || responseText == "null")
		{
			return null;
		}

		Dictionary<string, object> responseVars = responseText.dictionaryFromJson();

		if (responseVars == null)
		{
			return null;
		}

		ProgressCredentialsAmazon result = new ProgressCredentialsAmazon();

		bool expiryIsSet = false;

		foreach (KeyValuePair<string, object> kvp in responseVars)
		{
			switch (kvp.Key.ToString())
			{
				case "AccessId":
					result.AccessId = kvp.Value.ToString();
					break;
				case "SecretKey":
					result.SecretKey = kvp.Value.ToString();
					break;
				case "ExpiryTimeUtc":
					DateTime expiryTimeUtc;
					// AssumeUniversal treats text without an offset as UTC, and AdjustToUniversal
					// returns the result in UTC. Either way the stored value matches the
					// DateTime.UtcNow comparison in HasValidCredentials.
					expiryIsSet = DateTime.TryParse(kvp.Value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out expiryTimeUtc);

					if (expiryIsSet)
					{
						result.ExpiryTimeUtc = expiryTimeUtc;
					}

					break;
			}
		}

		if (string.IsNullOrEmpty(result.AccessId))
		{
			return null;
		}

		if (string.IsNullOrEmpty(result.SecretKey))
		{
			return null;
		}

		if (!expiryIsSet)
		{
			return null;
		}

		return result;
	}

	/// <summary>
	/// One pending request, together with the player it was made for and every callback waiting on
	/// it. Finish calls the callbacks in the order they were added and passes each one that player.
	/// </summary>
	private class AuthenticationRequest
	{
		public SocialUserIdentifier LocalPlayer { get; private set; }
		public WWW WwwRequest { get; private set; }
		private List<AuthenticationFinishedDelegate> FinishedCallbacks { get; set; }

		public AuthenticationRequest(SocialUserIdentifier localPlayer, WWW wwwRequest)
		{
			LocalPlayer = localPlayer;
			WwwRequest = wwwRequest;
			FinishedCallbacks = new List<AuthenticationFinishedDelegate>();
		}

		public void AddFinishedCallback(AuthenticationFinishedDelegate callback)
		{
			FinishedCallbacks.Add(callback);
		}

		public void Finish()
		{
			foreach (AuthenticationFinishedDelegate callback in FinishedCallbacks)
			{
				callback(LocalPlayer);
			}
		}
	}
}
