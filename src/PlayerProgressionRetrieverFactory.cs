/// <summary>
/// Returns null when no request could be made.
/// </summary>
public abstract class PlayerProgressionRetrieverFactory
{
	public abstract IPlayerProgressionRetriever CreateRetriever(ProgressAuthenticatorInterface authenticator, FriendProgressItem friend, IProgressResponseDecoder decoder);
}
