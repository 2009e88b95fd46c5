/*
 * Credentials with no identity. They add a fixed X-Auth-DebugOverrideKey header only in the
 * Windows editor, player or web player; on other platforms CreateHeaders returns an empty
 * dictionary. ExpiryTimeUtc is only stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProgressCredentialsPcStub : IFriendProgressCredentials
{
	public DateTime ExpiryTimeUtc { get; set; }

	public Dictionary<string, string> CreateHeaders()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor
		 || Application.platform == RuntimePlatform.WindowsPlayer
		 || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Dictionary<string, string> headers = new Dictionary<string, string>()
			{
				{"X-Auth-DebugOverrideKey", "DEBUG_OVERRIDE_KEY_PLACEHOLDER"},
			};

			return headers;
		}

		return new Dictionary<string, string>();
	}
}
