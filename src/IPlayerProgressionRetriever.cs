/// <summary>
/// One friend's progress request, polled until it reports a final status.
/// </summary>
public abstract class IPlayerProgressionRetriever
{
	public abstract ProgressRetrieveStatus Update(float deltaTime);

	public abstract FriendProgressItem GetResult();
}
