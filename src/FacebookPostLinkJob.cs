/*
 * Opens the Facebook feed dialog so the logged-in user can share a link with a message, title and
 * caption. Update shows the dialog once. The dialog callback succeeds only if no error came back
 * and the session is still live.
 */
using System.Collections.Generic;
using Facebook;

public class FacebookPostLinkJob : SocialMediaBaseJob, ISocialMediaJob
{
    private string Message;
    private string Link;
    private string LinkTitle;
    private string LinkCaption;
    
    public FacebookPostLinkJob(string message, string link, string caption, string title)
    {
        // The title argument is stored in LinkTitle and the caption argument in LinkCaption.
        // FB.Feed then receives them in that order.
        Message = message;
        Link = link;
        LinkTitle = title;
        LinkCaption = caption;
    }
    
    #region IEnumerator implementation
    
    public void Update()
    {
        if (!HasShownDialog)
        {
            ShowDialog();
        }
    }
    
    #endregion
    
    public void Dispose() { }

    /// <summary>
    /// Set before the login check, so a logged-out user fails the job once instead of on every
    /// Update.
    /// </summary>
    private bool HasShownDialog;
    private void ShowDialog()
    {
        
        HasShownDialog = true;
        
        if (!FB.IsLoggedIn)
        {
            OnFailure();
            return;
        }

        string nameLinkField = Link;
                      

        // The link goes in the second argument, followed by the stored title, caption and message;
        // the other string fields are passed string.Empty and no extra properties are sent.
        FB.Feed(string.Empty,
                nameLinkField,
                LinkTitle,
                LinkCaption,
                Message,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                OnFeedFinished);
    }
    
    private void OnFeedFinished(FBResult result)
    {
        
        // Only the error text and the session state are checked; the dialog's result text is not
        // read.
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
