/*
 * Wraps the local player's FriendProgressItem and fills its identity from FacebookProxy: provider
 * prefix "fb", plus the user ID when logged in. RequestCurrentPlayerName reports the item to
 * FriendTrackerProxy.OnLocalUserIDLoaded at once if it already has a name. Otherwise it asks
 * Facebook for the profile "name" field and reports once that arrives.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialUserIdentifier
{
    public const string SocialNetworkPrefix = "fb";

    public FriendProgressItem myProgress;

    public SocialUserIdentifier(FriendProgressItem progress) 
    {
        myProgress = progress;
        // The provider is set even when logged out; playerID then keeps whatever the item already
        // held.
        myProgress.idProvider = SocialUserIdentifier.SocialNetworkPrefix;
        if( FacebookProxy.Instance.IsLoggedIn )
        {
            myProgress.playerID = FacebookProxy.Instance.UserId;
        }
    }

    public string AuthToken
    { 
        get { return FacebookProxy.Instance.AccessToken; }
    }

    public void RequestCurrentPlayerName()
    {
        if (!string.IsNullOrEmpty(myProgress.Name))
        {
            SingletonBehaviour<FriendTrackerProxy>.Instance.OnLocalUserIDLoaded(this.myProgress);
            return;
        }
        if( FacebookProxy.Instance.IsLoggedIn )
        {
            // Refreshes the ID in case login happened after construction.
            myProgress.playerID = FacebookProxy.Instance.UserId;
        }
        FacebookProxy.Instance.StartGetProfileData(null, new string[] { "name" }, new Action<System.Collections.IDictionary>(GetProfileDataComplete));
    }

    private void GetProfileDataComplete(IDictionary result)
    {
        // Returns without reporting if the result is missing, the user logged out meanwhile, or
        // there is no name; OnLocalUserIDLoaded is then never called for this request.
        if (null == result || !FacebookProxy.Instance.IsLoggedIn || !result.Contains("name"))
        {
            return;
        }

        this.myProgress.idProvider = SocialNetworkPrefix;
        this.myProgress.playerID = FacebookProxy.Instance.UserId;
        // The as-cast yields null if the name is not a string.
        this.myProgress.Name = result["name"] as string;
        SingletonBehaviour<FriendTrackerProxy>.Instance.OnLocalUserIDLoaded(this.myProgress);
    }
}
