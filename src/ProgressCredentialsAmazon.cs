/*
 * Holds server-issued credentials for one player and turns them into four X-Auth request headers.
 * A null property is sent as an empty string, so all four headers are present every time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProgressCredentialsAmazon : IFriendProgressCredentials
{
	public string IdProvider { get; set; }
	public string PlayerId { get; set; }
	public string AccessId { get; set; }
	public string SecretKey { get; set; }
	public DateTime ExpiryTimeUtc { get; set; }

	public Dictionary<string, string> CreateHeaders()
	{
		Dictionary<string, string> headers = new Dictionary<string, string>()
		{
			{"X-Auth-Prov", IdProvider ?? string.Empty},
			{"X-Auth-ID", PlayerId ?? string.Empty},
			{"X-Auth-AID", AccessId ?? string.Empty},
			{"X-Auth-SKey", SecretKey ?? string.Empty},
		};

		return headers;
	}
}
