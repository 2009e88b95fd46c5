using System;
using UnityEngine;

/// <summary>
/// Serializable so each entry's delay and fake friend can be edited in the inspector.
/// </summary>
[Serializable]
public class FriendLoaderMockItem
{
    public float TimeToLoad;
    public FriendProgressItem FriendProgressItem;
}

public class FriendLoaderMockFactory : FriendLoaderFactoryInterface
{
	/// <summary>
	/// Starts as an empty array so a new asset makes a loader with no friends rather than a null
	/// list.
	/// </summary>
	public FriendLoaderMockItem[] FriendItemList = new FriendLoaderMockItem[0];
    public override FriendLoaderInterface ConstructFriendLoader( FriendTrackerProxy progressList, GameObject inOwner )
    {
    	FriendLoaderMock loader = inOwner.AddComponent<FriendLoaderMock>();
    	loader.Init( this );
        return loader;
    }
}
