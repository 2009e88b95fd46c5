/// <summary>
/// Callback that receives the local player's social identifier once authentication finishes.
/// </summary>
public delegate void AuthenticationFinishedDelegate(SocialUserIdentifier localPlayer);
