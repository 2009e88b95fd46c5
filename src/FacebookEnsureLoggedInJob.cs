/*
 * Makes sure the user has a Facebook session and finishes as soon as one exists. Update runs Start
 * once, which either succeeds at once or opens a login dialog. After that, both the login callback
 * and each later Update call can end the job through the base-class flags.
 */
using Facebook;

public class FacebookEnsureLoggedInJob : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasStarted;

    public FacebookEnsureLoggedInJob() { }

    public void Dispose() { }

    public override bool IsCritical { get { return true; } }

    #region IEnumerator implementation
    
    /// <summary>
    /// Called repeatedly; after the first call it only polls FB.IsLoggedIn, so a session that
    /// appears outside the login callback still ends the job.
    /// </summary>
    public void Update()
    {
        if (!HasStarted)
        {
            Start();
        }

                
        if (FB.IsLoggedIn)
        {
            OnSuccess();
        }
    }
    
    #endregion
    
    private void Start()
    {
        HasStarted = true;
        
        if (FB.IsLoggedIn)
        {
            OnSuccess();
            return;
        }

        FB.Login("basic_info", OnLoginFinished);
    }

    private void OnLoginFinished(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            OnFailure();
            return;
        }

        if (!FB.IsLoggedIn)
        {
            OnFailure();
            return;
        }

        OnSuccess();
    }
    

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
