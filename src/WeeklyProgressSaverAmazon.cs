/// <summary>
/// Saves only the weekly part of the local player's progress as a JSON POST, replacing any pending
/// poster.
/// </summary>
public class WeeklyProgressSaverAmazon : ProgressSaver
{
	public override void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
	{
		CurrentAuthenticator = authenticator;
		saver = new PostWeeklyProgressToAmazonUsingPostData(playerStoreURL);
		saver.SendProgress(authenticator, localPlayer);
	}
}
