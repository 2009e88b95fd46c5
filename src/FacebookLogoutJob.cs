/*
 * Logs the user out of Facebook and then polls on each Update until FB.IsLoggedIn turns false,
 * giving up after MaxWaitTime.
 */
using System;
using Facebook;

public class FacebookLogoutJob : SocialMediaBaseJob, ISocialMediaJob
{
    private TimeSpan MaxWaitTime = TimeSpan.FromSeconds(15.0);
    
    private bool LoggingOut { get; set; }

    private DateTime LogoutStartTime { get; set; }
    
    public FacebookLogoutJob() { }

    #region IEnumerator implementation

    /// <summary>
    /// If no session exists, the job succeeds at once. The first call with a live session records
    /// the start time and calls FB.Logout once. Later calls fail the job once more than 15 seconds
    /// pass without the session ending.
    /// </summary>
    public void Update()
    {
        if (!FB.IsLoggedIn)
        {
            OnSuccess();
            return;
        }
        
        if (!LoggingOut)
        {
            LoggingOut = true;
            LogoutStartTime = DateTime.UtcNow;
            
            FB.Logout();
        }
        else if (LoggingOut &&
                 (DateTime.UtcNow - LogoutStartTime) > MaxWaitTime)
        {
            OnFailure();
        }
    }
    
    #endregion

    public void Dispose() { }

    #region ISocialMediaJob implementation
    
    bool ISocialMediaJob.IsDone
    {
        get
        {
            return IsDone;
        }
    }
    
    bool ISocialMediaJob.WasSuccessful
    {
        get
        {
            return WasSuccessful;
        }
    }
    #endregion
}
