/*
 * Saves the local player's full progress as a JSON POST. Each call replaces any pending poster,
 * and the base Update polls the new one.
 */
using UnityEngine;

public class ProgressSaverAmazon : ProgressSaver
{
	public override void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
	{
		CurrentAuthenticator = authenticator;
		saver = new PostProgressToAmazonUsingPostData(playerStoreURL);
		saver.SendProgress(authenticator, localPlayer);
	}

	public void SaveProgress(int city, int district, int tower, int floor)
	{
		
	}
}
