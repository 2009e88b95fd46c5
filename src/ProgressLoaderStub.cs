/*
 * Progress loader that never loads anything. LoadProgress stores the friend and callback, and the
 * next Update calls that callback with the friend and false, then clears both. A second request
 * before that Update replaces the first, whose callback is then never called.
 */
using System;
using UnityEngine;

public class ProgressLoaderStub : MonoBehaviour, ProgressLoaderInterface
{
    private FriendProgressItem activeItem;
    private Action<FriendProgressItem,bool> activeCallback;

    public void LoadProgress( ProgressAuthenticatorInterface ProgressAuthenticatorInstance, SocialUserIdentifier localUserProgress, FriendProgressItem friend, Action<FriendProgressItem,bool> completeCallback )
    {
        activeItem = friend;
        activeCallback = completeCallback;
    }

    public void Update() 
    {
        if (null != activeCallback)
        {
            // Answers on the frame after the request, not inside LoadProgress; clearing afterwards
            // keeps it to one call.
            activeCallback( activeItem, false );
            activeItem = null;
            activeCallback = null;
        }
    }
}
