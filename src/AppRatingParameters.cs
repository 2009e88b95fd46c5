/// <summary>
/// Compile-time app rating settings: an iTunes app id and a flag for the Amazon store.
/// </summary>
public static class AppRatingParameters
{
	public const string ITunesAppId = "YOUR_ITUNES_APP_ID";
    public const bool AndroidIsAmazonAppStore = false;
}
