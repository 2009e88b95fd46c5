/// <summary>
/// Reads a progress server response into the progress item it was made for.
/// </summary>
public interface IProgressResponseDecoder
{
	void Decode(string response);

	FriendProgressItem GetItem();
}
