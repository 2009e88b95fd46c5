using System;

public interface FriendAvatarLoaderInterface
{
	/// <summary>
	/// The callback is given each friend whose ProfileImage has been set.
	/// </summary>
	void SetUpdateCallback(Action<FriendProgressItem> callback);

	void LoadAvatarImage(FriendProgressItem item);
}
