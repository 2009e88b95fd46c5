using System;

/// <summary>
/// The publisher's settings of this build: the services' app ids and keys, and the addresses of
/// the game's servers, read at run time from the settings GAME_PROGRESS_URL and GAME_RECEIPT_URL.
/// </summary>
public static class BuildPublisherSettings
{
	public const string ProgressServerUrlSetting = "GAME_PROGRESS_URL";
	public const string ReceiptServerUrlSetting = "GAME_RECEIPT_URL";

	private const string FacebookProductionAppId = "YOUR_FACEBOOK_APP_ID";
	private const string FacebookDevelopmentAppId = "YOUR_FACEBOOK_DEVELOPMENT_APP_ID";
	private const string FacebookAppNamespace = "game";
	private const string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	private const int SwrveGameId = 0;
	private const string SwrveApiKey = "YOUR_SWRVE_API_KEY";
	private const string FlurryApiKey = "YOUR_FLURRY_API_KEY";
	private const string FlurryAndroidApiKey = "YOUR_FLURRY_ANDROID_API_KEY";
	private const string IdentifierName = "game";
	private const string PopTheOfferAndroidStore = "google";

	public static string GetFacebookAppId(bool isProduction)
	{
		return isProduction ? FacebookProductionAppId : FacebookDevelopmentAppId;
	}

	/// <summary>
	/// The namespace of the game's Open Graph actions, as in "namespace:complete".
	/// </summary>
	public static string GetFacebookAppNamespace()
	{
		return FacebookAppNamespace;
	}

	/// <summary>
	/// The Google Play licence key, which the billing service checks purchases against.
	/// </summary>
	public static string GetGooglePlayDownloaderKey()
	{
		return GooglePlayPublicKey;
	}

	public static void GetSwrveKey(out int gameId, out string apiKey)
	{
		gameId = SwrveGameId;
		apiKey = SwrveApiKey;
	}

	public static string GetFlurryIOSKey()
	{
		return FlurryApiKey;
	}

	public static string GetFlurryAndroidKey()
	{
		return FlurryAndroidApiKey;
	}

	/// <summary>
	/// The game's name as the achievement services know it.
	/// </summary>
	public static string GetIdentifierName()
	{
		return IdentifierName;
	}

	public static string GetPopTheOfferAndroidStore()
	{
		return PopTheOfferAndroidStore;
	}

	/// <summary>
	/// The address of one service of the progress server: the path put after the server address
	/// that GAME_PROGRESS_URL holds. Empty while that setting is unset: the authenticator then asks
	/// nothing, and requests made without it fail.
	/// </summary>
	public static string GetAmazonUrl(string path)
	{
		string serverUrl = Environment.GetEnvironmentVariable(ProgressServerUrlSetting);
		if (string.IsNullOrEmpty(serverUrl))
		{
			return string.Empty;
		}
		return serverUrl.TrimEnd('/') + "/" + (path ?? string.Empty).TrimStart('/');
	}

	/// <summary>
	/// The address of the receipt verifier, as GAME_RECEIPT_URL holds it. Empty while that setting
	/// is unset, so the request fails as when the server cannot be reached.
	/// </summary>
	public static string GetReceiptServerUrl()
	{
		return Environment.GetEnvironmentVariable(ReceiptServerUrlSetting) ?? string.Empty;
	}
}
