using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using SYLERA.Tvd.Configuration;

public class FacebookMobileIntegration : IDisposable, IFacebookIntegration
{
    private Action IntegrationInitialised;

    public FacebookMobileIntegration(Action integrationInitialised)
    {
        ImmediatePriorityQueue = new SocialMediaJobQueue();
        BackgroundPriorityQueue = new SocialMediaJobQueue();

        bool isProduction = false;

        #if UNITY_ANDROID && ANDROID_APP
        isProduction = true;
        #endif

        #if UNITY_IPHONE && IOS_APP
        isProduction = true;
        #endif

        

        IntegrationInitialised = integrationInitialised;
        FB.Init(FbInitComplete, BuildPublisherSettings.GetFacebookAppId (isProduction), true, !isProduction, true, false, true, FbHideUnity);
    }

    private SocialMediaJobQueue ImmediatePriorityQueue { get; set; }

    private SocialMediaJobQueue BackgroundPriorityQueue { get; set; }


    private void FbInitComplete()
    {
        if (IntegrationInitialised != null)
        {
            IntegrationInitialised();
        }

        FB.GetDeepLink(FbDeepLinkCallback);
    }

    private void FbDeepLinkCallback(FBResult response)
    {
        if (string.IsNullOrEmpty(response.Text))
        {
            return;
        }
    }
    
    private void FbHideUnity(bool regainingFocus)
    {
    }
    
    public void Update()
    {
        ImmediatePriorityQueue.Update();
        if (ImmediatePriorityQueue.CurrentJob == null)
        {
            BackgroundPriorityQueue.Update();
        }
    }

    public void Dispose()
    {
        if (FB.IsLoggedIn)
        {
            FB.Logout();
        }
    }

    /// <inheritdoc />
    public bool IsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }
    
    /// <inheritdoc />
    public string AccessToken
    {
        get { return IsLoggedIn? FB.AccessToken : null; }
    }
    
    /// <inheritdoc />
    public string UserId
    {
        get { return IsLoggedIn? FB.UserId : null; }
    }
    
    /// <inheritdoc />
    public void StartExplicitLogin(Action<bool, string> onCompleted)
    {
        ImmediatePriorityQueue.StartJobs(new ISocialMediaJob[] { new FacebookEnsureLoggedInJob() }, onCompleted);
    }

    /// <inheritdoc />
    public void StartExplicitLogout(Action<bool, string> onCompleted)
    {
        ImmediatePriorityQueue.StartJobs(new ISocialMediaJob[] { new FacebookLogoutJob() }, onCompleted);
    }
    
    /// <inheritdoc />
    public void StartSoftPermissionCheck(string[] permissions, Action<bool, string> onCompleted)
    {
        ImmediatePriorityQueue.StartJobs(new ISocialMediaJob[] { new FacebookSoftCheckPermissionsJob(permissions) }, onCompleted);
    }

    /// <inheritdoc />
    public void StartRequestPermissions(string[] permissions, Action<bool, string> onCompleted)
    {
        ImmediatePriorityQueue.StartJobs(new ISocialMediaJob[] { new FacebookEnsureLoggedInWithPermissionsJob(permissions) }, onCompleted);
    }
    
    /// <inheritdoc />
    public void StartPostLinkText(string message, string link, string caption, string title, Action<bool, string> onCompleted)
    {
        ImmediatePriorityQueue.StartJobs(new ISocialMediaJob[] { new FacebookEnsureLoggedInWithPermissionsJob("publish_actions"), new FacebookPostLinkJob(message, link, caption, title), }, onCompleted);
    }
    
    /// <inheritdoc />
    public void StartShareWithFriends(string title, string message, Action<bool, string> onCompleted)
    {
        StartShareWithFriends(title, message, new string[0], onCompleted);
    }

    /// <inheritdoc />
    public void StartShareWithFriends(string title, string message, string[] recipients, Action<bool, string> onCompleted)
    {
        ImmediatePriorityQueue.StartJobs(new ISocialMediaJob[] { new FacebookEnsureLoggedInJob(), new FacebookShareWithFriendsJob(title, message, recipients), }, onCompleted);
    }

    /// <inheritdoc />
    public void StartGetProfileData(string subSection, string[] fields, Action<IDictionary> onCompleted)
    {
        BackgroundPriorityQueue.StartJobs(new ISocialMediaJob[] { new FacebookGetProfileData(subSection, fields, onCompleted), }, (a,b)=>{});
    }

    /// <inheritdoc />
    public void StartGetProfilePicture(string userId, string pictureType, Action<Texture2D> onCompleted)
    {
        BackgroundPriorityQueue.StartJobs(new ISocialMediaJob[] { new FacebookGetProfilePictureJob(userId, pictureType, onCompleted), }, (a,b)=>{});
    }

    /// <inheritdoc />
    public void StartPostAction(string action, string objectType, string objectURL, bool explicitShare, Dictionary<string, string> extraParams, SocialMediaJobQueue.JobCompleteHandler onCompleted)
    {
        ISocialMediaJob permissionCheckJob;

        if (explicitShare)
        {
            permissionCheckJob = new FacebookEnsureLoggedInWithPermissionsJob("publish_actions");
        }
        else
        {
            permissionCheckJob = new FacebookSoftCheckPermissionsJob("publish_actions");
        }

        ImmediatePriorityQueue.StartJobs(new ISocialMediaJob[] { permissionCheckJob, new FacebookPostActionJob(action, objectType, objectURL, extraParams), }, onCompleted);
    }

    /// <inheritdoc />
    public void StartPostAction(string action, bool explicitShare, Dictionary<string, string> extraParams, SocialMediaJobQueue.JobCompleteHandler onCompleted)
    {
        ISocialMediaJob permissionCheckJob;
        
        if (explicitShare)
        {
            permissionCheckJob = new FacebookEnsureLoggedInWithPermissionsJob("publish_actions");
        }
        else
        {
            permissionCheckJob = new FacebookSoftCheckPermissionsJob("publish_actions");
        }

        ImmediatePriorityQueue.StartJobs(new ISocialMediaJob[] { permissionCheckJob, new FacebookPostActionJob(action, extraParams) }, onCompleted);
    }

    /// <inheritdoc />
    public void StartPublishInstall(Action<bool, string> onCompleted)
    {
        BackgroundPriorityQueue.StartJobs(new ISocialMediaJob[] { new FacebookPublishInstallJob() }, onCompleted);
    }

}
