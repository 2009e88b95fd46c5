/*
 * Adds a FriendAvatarLoaderFacebook component to the given owner and gives it this factory's
 * default texture, which the loader uses when a picture can't be loaded.
 */
using UnityEngine;

public class FriendAvatarLoaderFacebookFactory : FriendAvatarLoaderFactoryInterface
{
	public Texture defaultTexture;

	public override FriendAvatarLoaderInterface CreateLoader(GameObject inOwner)
	{
		FriendAvatarLoaderFacebook friendAvatarLoaderFacebook = inOwner.AddComponent<FriendAvatarLoaderFacebook>();
		friendAvatarLoaderFacebook.SetDefaultTexture(this.defaultTexture);
		return friendAvatarLoaderFacebook;
	}
}
