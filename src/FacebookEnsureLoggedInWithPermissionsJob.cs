/*
 * Logs the user in if needed, asks for the permissions passed to the constructor, then reads
 * /me/permissions to confirm each one was granted. Update runs Start once. From there control
 * moves only through callbacks: basic login, then a second login listing the required permissions,
 * then the Graph permission query. Any error or lost session along the way ends the job as a
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;

public class FacebookEnsureLoggedInWithPermissionsJob : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasStarted;

    private bool HasReauthorizedForPublish;

    private readonly string[] RequiredPermissions;

    /// <summary>
    /// An empty list throws, so RequiredPermissions, which is assigned only here, holds at least
    /// one name; params lets callers write ("publish_actions").
    /// </summary>
    public FacebookEnsureLoggedInWithPermissionsJob(params string[] requiredPermissions)
    {
        if (requiredPermissions.Length == 0)
        {
            throw new ArgumentNullException("Must request at least one permission");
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

    private void StartBasicLogin()
    {
        FB.Login("basic_info", OnBasicLoginFinished);
    }

    private void StartLoginWithExtraPermissions()
    {
        // Joins the names into the single comma-separated scope string FB.Login takes, e.g.
        // {"email","user_likes"} becomes "email,user_likes".
        string permissions = RequiredPermissions.Length  == 0?
            "basic_info" :
            string.Join(",", RequiredPermissions);

        FB.Login(permissions, OnLoginWithExtraPermissionsFinished);
    }

    
    /// <summary>
    /// An existing session skips the basic login and goes straight to the permission request.
    /// </summary>
    private void Start()
    {
        HasStarted = true;
        
        if (!FB.IsLoggedIn)
        {
            StartBasicLogin();
        }
        else
        {
            StartLoginWithExtraPermissions();
        }
    }
    
    private void OnBasicLoginFinished(FBResult result)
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

        
        StartLoginWithExtraPermissions();
    }
    
    private void OnLoginWithExtraPermissionsFinished(FBResult result)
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

        // A successful second login is not taken as proof; the granted permissions are re-read
        // from the Graph API before deciding.
        FB.API("/me/permissions", Facebook.HttpMethod.GET, OnPermissionCheckFinished);
    }


    private void OnPermissionCheckFinished(FBResult result)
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

        var permissionsDict = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
        if (!HasAcquiredAllPermissions(permissionsDict))
        {
            OnFailure();
            return;
        }
        
        OnSuccess();
    }

    /// <summary>
    /// Reads only the first entry of "data", and each required name must map to the integer 1,
    /// which MiniJSON yields as Int64, hence the casts. For example,
    /// {"data":[{"publish_actions":1}]} passes for ("publish_actions"), while a missing key or a
    /// value of 0 returns false.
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
