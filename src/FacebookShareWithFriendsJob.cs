/*
 * Shows the Facebook app request dialog so the logged-in user can send a titled message to
 * friends. Update opens the dialog once. The callback checks for errors and a live session, parses
 * the response for recipients and marks the job done.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook;

public class FacebookShareWithFriendsJob : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasShownDialog;
    
    private string DialogTitle;
    private string DialogMessage;
    private List<string> DialogTo;
    
    /// <summary>
    /// params allows calling with no recipients, giving an empty DialogTo list.
    /// </summary>
    public FacebookShareWithFriendsJob(string title, string message, params string[] to)
    {
        DialogTitle = title;
        DialogMessage = message;
        DialogTo = new List<string>(to);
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
    
    private void ShowDialog()
    {
        HasShownDialog = true;
        
        if (!FB.IsLoggedIn)
        {
            OnFailure();
            return;
        }
        
        var dialogTitle = DialogTitle;
        
        // An empty recipient list is passed as null rather than as an empty array.
        FB.AppRequest(DialogMessage, DialogTo.Count == 0 ? null : DialogTo.ToArray(), "", null, null, "", dialogTitle, OnAppRequestFinished);
    }
    
    private void OnAppRequestFinished(FBResult result)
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
        
        ParseRecipients(result.Text);

        OnSuccess();
    }

    /// <summary>
    /// Returns null for a non-object response, for one with "cancelled" set to true, or for one
    /// without a "to" key. Otherwise it returns the string entries of "to"; e.g. {"to":["12","34"]}
    /// gives {"12","34"}.
    /// </summary>
    private string[] ParseRecipients(string jsonDict)
    {
        var responseDict = MiniJSON.Json.Deserialize(jsonDict) as Dictionary<string, object>;
        if (responseDict == null)
        {
            return null;
        }

        object cancelled;
        if (responseDict.TryGetValue("cancelled", out cancelled) &&
            (bool)cancelled)
        {
            return null;
        }
        
        if (!responseDict.ContainsKey("to"))
        {
            return null;
        }

        var result = ((List<object>)responseDict["to"]).OfType<string>().ToArray();
        return result;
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
