/*
 * Abstract ScriptableObject factories, one for each social-progress service: avatar loader, friend
 * loader, progress authenticator, progress loader and progress saver. Each takes the GameObject
 * that will own the created component, so the concrete implementation can be swapped by assigning
 * a different factory asset.
 */
using UnityEngine;

public abstract class FriendAvatarLoaderFactoryInterface : ScriptableObject
{
	public abstract FriendAvatarLoaderInterface CreateLoader( GameObject inOwner );
}

public abstract class FriendLoaderFactoryInterface : ScriptableObject
{
	/// <summary>
	/// Also receives the FriendTrackerProxy, for loaders that need it.
	/// </summary>
	public abstract FriendLoaderInterface ConstructFriendLoader( FriendTrackerProxy progressList, GameObject inOwner );
}

public abstract class ProgressAuthenticatorFactoryInterface : ScriptableObject
{
	public abstract ProgressAuthenticatorInterface ConstructProgressAuthenticator( GameObject owner );
}

public abstract class ProgressLoaderFactoryInterface : ScriptableObject
{
	public abstract ProgressLoaderInterface ConstructProgressLoader( GameObject owner );
}

public abstract class ProgressSaverFactoryInterface : ScriptableObject
{
	public abstract ProgressSaverInterface ConstructProgressSaver( GameObject owner );
}
