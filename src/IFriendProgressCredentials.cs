using System;
using System.Collections.Generic;

public interface IFriendProgressCredentials
{
	DateTime ExpiryTimeUtc { get; }

	/// <summary>
	/// The HTTP headers that authenticate a request to the progress server.
	/// </summary>
	Dictionary<string, string> CreateHeaders();
}
