/// <summary>
/// Sends one progress upload, then is polled through Update until it reports a final status.
/// </summary>
public abstract class PlayerProgressionPoster
{
	public abstract void SendProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer);

	public abstract ProgressSaveStatus Update();
}
