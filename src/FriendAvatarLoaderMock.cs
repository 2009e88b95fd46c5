/*
 * Avatar loader that synchronously gives every friend the same preset texture. The update callback
 * is ignored because no image ever arrives later.
 */
using System;
using UnityEngine;

public class FriendAvatarLoaderMock : MonoBehaviour, FriendAvatarLoaderInterface
{
	private Texture defaultTexture = null;
    public void SetDefaultTexture( Texture inTex )
    {
    	defaultTexture = inTex;
    }

    public void LoadAvatarImage( FriendProgressItem item )
    {
    	item.ProfileImage = defaultTexture;
    }
    
	public void SetUpdateCallback( Action<FriendProgressItem> callback )
	{
	}
}
