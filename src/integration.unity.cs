using System;

/// <summary>
/// Default integration that reports email and SMS as unavailable and composes nothing.
/// </summary>
internal class InviteFriendIntegrationDefault : IDisposable, IInviteFriendIntegration
{
    // Is email account available?
    public bool IsEmailAvailable()
    {
        // Always false, so callers should not show the email option.
        return false;
    }
    
	// Is sms account available?
	public bool IsSMSAvailable()
	{
		return false;
	}
    
	// Start to compose email
    public void StartComposeEmail(string subject, string body, bool isHTML)
    {
    }
    
	// Start to compose sms 
	public void StartComposeSMS(string message)
	{
	}
	
    public void Dispose()
    {
    }
}
