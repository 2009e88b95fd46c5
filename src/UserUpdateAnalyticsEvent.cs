/// <summary>
/// Specialization of the AnalyticsEvent class encapsulating a user update event to be submitted to user analytics services (Flurry, etc.).
/// </summary>
public class UserUpdateAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// Every user update is sent under this single name.
	/// </summary>
	private const string EventName = "User";
	
    /// <summary>
    /// The seventeen attributes are sent in parameter order. Unlike the gameplay events, sessionID
    /// sits ninth rather than first, and it comes after the profile fields. The
    /// receipt-verification counts and the device-integrity flags follow it at the end of the list.
    /// </summary>
    public UserUpdateAnalyticsEvent (AnalyticsAttributes.ApplicationVersion appVersion, 
          AnalyticsAttributes.UserCampaignProgress campaignProgress, 
          AnalyticsAttributes.NonPayerPlayTime engagedNonPayer,
          AnalyticsAttributes.RetainedPlayer retainedPlayer,
          AnalyticsAttributes.Conversion conversion,
          AnalyticsAttributes.FacebookGender playerGender, 
          AnalyticsAttributes.Territory playerTerritory, 
          AnalyticsAttributes.SocialNetworks socialNetwork, 
          AnalyticsAttributes.SessionID sessionID, 
          AnalyticsAttributes.PlayerXP playerXP,
          AnalyticsAttributes.ReceiptVerifyInvalids receiptVerifyInvalids, 
          AnalyticsAttributes.ReceiptVerifyValids receiptVerifyValids, 
          AnalyticsAttributes.ReceiptVerifyFails receiptVerifyFails,
		  AnalyticsAttributes.IsJailbroken isJailbroken,
		  AnalyticsAttributes.IsCracked isCracked,
		  AnalyticsAttributes.IsPlistPatched isPlistPatched,
          AnalyticsAttributes.PlistFileSize plistFileSize) : base (EventName, new IAnalyticsEventAttribute[] { 
              appVersion, 
              campaignProgress, 
              engagedNonPayer,
              retainedPlayer,
              conversion, 
              playerGender, 
              playerTerritory, 
              socialNetwork, 
              sessionID, 
              playerXP,
              receiptVerifyInvalids, 
              receiptVerifyValids, 
              receiptVerifyFails,
			  isJailbroken,
			  isCracked,
			  isPlistPatched,
              plistFileSize
          })
    {
    }

    /// <summary>
    /// Unlike the gameplay events, this event goes through SubmitUserUpdateEvent, the provider's
    /// separate user-update path; the Android Flurry provider leaves that method empty.
    /// </summary>
    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitUserUpdateEvent (this);
    }
}
