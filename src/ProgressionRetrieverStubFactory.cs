/// <summary>
/// Returns stub retrievers that all finish after the same delay. The authenticator is ignored, so
/// no sign-in happens and a retriever is returned on every call.
/// </summary>
public class ProgressionRetrieverStubFactory : PlayerProgressionRetrieverFactory
{
	float responseTime;

	public ProgressionRetrieverStubFactory(float duration)
	{
		responseTime	= duration;
	}

	public override IPlayerProgressionRetriever CreateRetriever(ProgressAuthenticatorInterface authenticator, FriendProgressItem friend, IProgressResponseDecoder decoder)
	{
		IPlayerProgressionRetriever retriever = new ProgressionRetrieverStub(friend.playerID, decoder, responseTime);

		return retriever;
	}
}
