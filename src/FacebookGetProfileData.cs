/*
 * Fetches chosen fields of the logged-in user's Graph profile, or of one of its edges, and hands
 * the parsed JSON to a caller callback. Update runs Start once, which fails at once without a
 * session or else sends a single GET. The response callback passes the dictionary on and then
 * marks the job done.
 */
using System;
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FacebookGetProfileData : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasStarted;

    private string SubSection; // i.e. 'friends' (NULL for the root object)
    private string[] Fields; // i.e. 'email', 'gender', 'work'
    
    /// <summary>
    /// Invoked with the deserialized response before the job is marked successful; when it is null
    /// the data is dropped.
    /// </summary>
    private Action<IDictionary> CurrentOnCompletedEvent;
    
    public FacebookGetProfileData(string subSection,
                                  string[] fields,
                                  Action<IDictionary> onCompleted)
    {
        SubSection = subSection;
        Fields = fields;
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
        
        if (!FB.IsLoggedIn)
        {
            OnFailure();
            return;
        }
        
        // Get profile data from GraphAPI
        var graphAPIQueryString = string.Format("{0}?fields={1}",
                                                SubSection == null? "/me" : "/me/" + SubSection,
                                                string.Join(",", Fields));
        // With SubSection "friends" and Fields {"name","id"} the path is
        // /me/friends?fields=name,id; a null SubSection queries /me itself.
        FB.API(graphAPIQueryString, Facebook.HttpMethod.GET, OnGraphRequestCompleted);
    }
    
    private void OnGraphRequestCompleted(FBResult result)
    {
        if (result.Error != null)
        {
            OnFailure();
            return;
        }

        if (CurrentOnCompletedEvent != null)
        {
            // A response that is not a JSON object reaches the callback as null, because of the
            // as-cast.
            CurrentOnCompletedEvent(Json.Deserialize(result.Text) as IDictionary);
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
