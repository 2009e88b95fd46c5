/*
 * Downloads a user's profile picture through the Graph API and passes it to the caller as a
 * Texture2D. Update calls Start once to issue the request. The callback gives the caller either
 * the texture or null on error, and then finishes the job.
 */
using System;
using UnityEngine;
using Facebook;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class FacebookGetProfilePictureJob : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasStarted;

    private string UserId;
    private string PictureType;
    
    /// <summary>
    /// Invoked on both outcomes when set; on error it receives null, so callers learn of a failure
    /// too.
    /// </summary>
    private Action<Texture2D> CurrentOnCompletedEvent;

    public FacebookGetProfilePictureJob(string userId, string pictureType, Action<Texture2D> onCompleted)
    {
        UserId = userId;
        PictureType = pictureType;
        CurrentOnCompletedEvent = onCompleted;
    }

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
        HasStarted = true;
        
        // Get profile picture from GraphAPI
        var graphAPIQueryString = string.Format ("/{0}/picture?type={1}", UserId, PictureType);

        // For UserId "123" and PictureType "large" the path is /123/picture?type=large. The access
        // token is appended only when a session exists, so the request is still sent when the user
        // is logged out.
        if (FB.IsLoggedIn)
        {
            graphAPIQueryString += string.Format ("&access_token={0}", FB.AccessToken);
        }
        
        FB.API(graphAPIQueryString, Facebook.HttpMethod.GET, OnGraphRequestCompleted);
    }
    
    private void OnGraphRequestCompleted(FBResult result)
    {
        if (result.Error != null)
        {
            OnFailure();
            if (CurrentOnCompletedEvent != null)
            {
                CurrentOnCompletedEvent(null);
            }
            return;
        }

        if (CurrentOnCompletedEvent != null)
        {
            CurrentOnCompletedEvent(result.Texture);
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
