/*
 * Checks, without prompting the user, whether the current Facebook session already holds every
 * permission passed to the constructor. Update runs Start once, which fails at once without a
 * session or else queries /me/permissions. The response is parsed with MiniJSON, and success
 * requires every required name to be granted.
 */
using System;
using System.Collections.Generic;
using Facebook;

public class FacebookSoftCheckPermissionsJob : SocialMediaBaseJob, ISocialMediaJob
{
    private readonly string[] RequiredPermissions;

    private bool HasStarted;

    /// <summary>
    /// An empty list throws, so at least one permission is always checked.
    /// </summary>
    public FacebookSoftCheckPermissionsJob(params string[] requiredPermissions)
    {
        if (requiredPermissions.Length == 0)
        {
            throw new ArgumentNullException("Must checked at least one permission");
        }

        RequiredPermissions = requiredPermissions;
    }

    public void Dispose() { }
    
    public override bool IsCritical { get { return true; } }
    
    #region IEnumerator implementation
    
    public void Update()
    {
        if (!HasStarted)
        {
            Start();
        }
    }

    
    #endregion

    /// <summary>
    /// Unlike FacebookEnsureLoggedInWithPermissionsJob, a missing session is a failure here and no
    /// login dialog is opened.
    /// </summary>
    private void Start()
    {
        HasStarted = true;
        
        if (!FB.IsLoggedIn)
        {
            OnFailure();
            return;
        }

        FB.API("/me/permissions", Facebook.HttpMethod.GET, OnPermissionCheckFinished);
    }


    private void OnPermissionCheckFinished(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            OnFailure();
            return;
        }
        
        // The session is checked again because it may have ended while the request was in flight.
        if (!FB.IsLoggedIn)
        {
            OnFailure();
            return;
        }

        var permissionsDict = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
        if (!HasAcquiredAllPermissions(permissionsDict))
        {
            OnFailure();
            return;
        }
        
        OnSuccess();
    }

    /// <summary>
    /// Only data[0] is read, and each required name must map to an Int64 of 1, the integer type
    /// MiniJSON produces. For ("publish_actions"), {"data":[{"installed":1,"publish_actions":1}]}
    /// passes, while a response lacking the key or holding 0 fails.
    /// </summary>
    private bool HasAcquiredAllPermissions(Dictionary<string, object> permissionsDict)
    {
        if (permissionsDict == null || !permissionsDict.ContainsKey("data"))
        {
            return false;
        }

        var data = permissionsDict["data"] as List<object>;
        if (data == null || data.Count == 0)
        {
            return false;
        }
        var acquiredPermissions = data[0] as Dictionary<string, object>;
        if (acquiredPermissions == null || acquiredPermissions.Count == 0)
        {
            if (RequiredPermissions.Length > 0)
            {
                return false;
            }
        }
        
        foreach (var requiredPermission in RequiredPermissions)
        {
            object requiredPermissionValueObj;
            if (!acquiredPermissions.TryGetValue(requiredPermission, out requiredPermissionValueObj) ||
                (Int64)requiredPermissionValueObj != (Int64)1)
            {
                return false;
            }

            if ((Int64)requiredPermissionValueObj != (Int64)1)
            {
                return false;
            }
        }
        
        return true;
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
