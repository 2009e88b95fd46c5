/*
 * Adds a FriendLoaderFacebook to the given owner and initialises it with the no-profile image.
 */
using UnityEngine;

public class FriendLoaderFacebookFactory : FriendLoaderFactoryInterface
{
	public Texture NoProfileSetImage;

	public override FriendLoaderInterface ConstructFriendLoader(FriendTrackerProxy progressList, GameObject inOwner)
	{
		FriendLoaderFacebook friendLoaderFacebook = inOwner.AddComponent<FriendLoaderFacebook>();
		friendLoaderFacebook.Init(this.NoProfileSetImage);
		return friendLoaderFacebook;
	}
}
