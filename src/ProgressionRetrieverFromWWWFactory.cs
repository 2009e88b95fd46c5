/*
 * Creates a retriever for one friend by starting a WWW request with the friend's network-qualified
 * player ID in the query string and the current credential headers. It returns null when an
 * authenticator is given but its credentials are invalid. A null authenticator sends the request
 * without auth headers. The timeout passed in replaces the 3-second default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProgressionRetrieverFromWWWFactory : PlayerProgressionRetrieverFactory
{
	string	PlayerStoreURL;
	float	responseTimeout = 3.0f;

	public ProgressionRetrieverFromWWWFactory(string URL, float timeout)
	{
		PlayerStoreURL	= URL;
		responseTimeout = timeout;
	}

	public override IPlayerProgressionRetriever CreateRetriever(ProgressAuthenticatorInterface authenticator, FriendProgressItem friend, IProgressResponseDecoder inDecoder)
	{
		if (authenticator != null && !authenticator.HasValidCredentials)
		{
			return null;
		}

		// The player ID is appended without escaping.
		string getString = PlayerStoreURL + "?playerId=" + friend.PlayerIDWithNetwork;
		
		Hashtable headerHash = new Hashtable();
		if (authenticator != null)
		{
			foreach (KeyValuePair<string, string> kvp in authenticator.CurrentCredentials.CreateHeaders())
			{
				headerHash.Add(kvp.Key, kvp.Value ?? "dummy");
			}
		}

		// You have to post some data, so we pump in a dumb amount of NULLs and just ignore it serverside
		WWW www	= new WWW(getString, new byte[1], headerHash);

		IPlayerProgressionRetriever thing = new ProgressionRetrieverFromWWW(www, inDecoder, responseTimeout);
        
		return thing;
	}

}
