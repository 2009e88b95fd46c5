using System;

public interface ProgressLoaderInterface
{
	/// <summary>
	/// Fills the friend's progress from the progress source and then calls completeCallback with
	/// the friend and whether progress was found.
	/// </summary>
	void LoadProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer, FriendProgressItem friend, Action<FriendProgressItem, bool> completeCallback);
}
