/*
 * Adds a FriendAvatarLoaderMock to the owner and hands it this asset's texture, which every friend
 * shown then receives.
 */
using UnityEngine;

public class FriendAvatarLoaderMockFactory : FriendAvatarLoaderFactoryInterface
{
	public Texture defaultTexture;
	public override FriendAvatarLoaderInterface CreateLoader( GameObject inOwner )
	{
		FriendAvatarLoaderMock loader = inOwner.AddComponent<FriendAvatarLoaderMock>();
		loader.SetDefaultTexture( defaultTexture );
		return loader;
	}
}
