public interface ProgressSaverInterface
{
	/// <summary>
	/// Sends the local player's progress to the progress store.
	/// </summary>
	void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer);
}
