/*
 * Posts an Open Graph action for the logged-in user through a Graph API POST. The path is built
 * from the app namespace, read from BuildPublisherSettings, and the action name. The body combines
 * an optional object reference with the caller's extra parameters. Update starts the post once,
 * and the response callback marks success or failure.
 */
using System;
using System.Collections.Generic;
using Facebook;
using SYLERA.Tvd.Configuration;

public class FacebookPostActionJob : SocialMediaBaseJob, ISocialMediaJob
{
    /// <summary>
    /// With namespace "mygame" and action "complete" this formats to /me/mygame:complete.
    /// </summary>
    private const string postActionURL = "/me/{0}:{1}";

    private string Action;
    private string objectURL;
    private string objectType;

    private Dictionary<string, string> extraParams;

    private bool HasStartedPost;

    public FacebookPostActionJob(string inAction, string inObjectType, string inObjectURL, Dictionary<string, string> inExtraParams = null)
    {
        // Null inputs become string.Empty, so later formatting and emptiness checks never see
        // null.
        Action = inAction ?? string.Empty;
        objectType = inObjectType ?? string.Empty;
        objectURL = inObjectURL ?? string.Empty;

        extraParams = inExtraParams;
    }

    public FacebookPostActionJob(string inAction, Dictionary<string, string> inExtraParams = null)
    {
        Action = inAction ?? string.Empty;
        objectType = string.Empty;
        objectURL = string.Empty;

        extraParams = inExtraParams;
    }
    
    public void Dispose() { }
    
    #region IEnumerator implementation
    
    public void Update()
    {
        if (!HasStartedPost)
        {
            StartPost();
        }
    }
    
    #endregion

    public override bool IsPublishing { get { return true; } }
    
    private void StartPost()
    {
        HasStartedPost = true;
        
        if (!FB.IsLoggedIn)
        {
            OnFailure();
            return;
        }
        
        var feedParams = new Dictionary<string, string>();

        // The object is added only when a URL is set, keyed by its type, e.g. "level" maps to the
        // URL. The second constructor leaves both empty, so no object key is sent.
        if (!string.IsNullOrEmpty(objectURL))
        {
            feedParams[objectType] = objectURL;
        }

        if (extraParams != null)
        {
            // Extra parameters are copied after the object, so one whose key equals objectType
            // replaces the object URL.
            foreach (KeyValuePair<string, string> keyValue in extraParams)
                feedParams[keyValue.Key] = keyValue.Value;
        }

        FB.API(string.Format(postActionURL, BuildPublisherSettings.GetFacebookAppNamespace(), Action), Facebook.HttpMethod.POST, OnPostComplete, feedParams);
    }

    private void OnPostComplete(FBResult result)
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
