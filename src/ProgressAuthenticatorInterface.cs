/// <summary>
/// Signs the local player in to the progress server and keeps the credentials that the loaders
/// and savers send with their requests.
/// </summary>
public interface ProgressAuthenticatorInterface
{
	bool HasValidCredentials { get; }

	IFriendProgressCredentials CurrentCredentials { get; }

	void ClearCredentials();

	/// <summary>
	/// The callback does not say whether sign-in succeeded: check HasValidCredentials.
	/// </summary>
	void Authenticate(SocialUserIdentifier localPlayer, AuthenticationFinishedDelegate authenticationFinished);
}
