/// <summary>
/// Posts a gift-send request for the friend set by SetCurrentFriendID, using the inherited store
/// URL and storing the authenticator and poster in inherited fields.
/// </summary>
public class GiftSendRequestSaverAmazon : ProgressSaver
{
	private string friendID;

	public void SetCurrentFriendID(string inFriendID)
	{
		this.friendID = inFriendID;
	}

	/// <summary>
	/// SetCurrentFriendID must be called first, because the friend ID is read when the poster is
	/// built here.
	/// </summary>
	public override void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
	{
		this.CurrentAuthenticator = authenticator;
		this.saver = new PostGiftSendRequestToAmazonUsingURL(this.playerStoreURL, this.friendID);
		this.saver.SendProgress(authenticator, localPlayer);
	}
}
