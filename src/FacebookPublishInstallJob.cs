/*
 * Reports an app install to Facebook through FB.PublishInstall, with no login check. Update starts
 * the call once, and the callback fails the job on any error text and otherwise marks it
 * successful.
 */
using Facebook;

public class FacebookPublishInstallJob : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasStarted;
    
    public FacebookPublishInstallJob() { }

    public void Dispose() { }

    #region IEnumerator implementation
    
    public void Update()
    {
        if (!HasStarted)
        {
            Start();
        }
    }
    
    #endregion

    private void Start()
    {
        // Set before the call, so Updates that arrive while the request is in flight do not
        // publish again.
        HasStarted = true;
        FB.PublishInstall(OnPublishCompleted);
    }

    private void OnPublishCompleted(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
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
