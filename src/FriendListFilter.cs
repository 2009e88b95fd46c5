/// <summary>
/// Policy for FilteredFriendList: decides which friends are shown and builds element names for
/// other players and for the local player.
/// </summary>
public abstract class FriendListFilter
{
	public abstract bool FilterFriend(FriendProgressItem friend);

	public abstract string Describe(FriendProgressItem friend);

	public abstract string DescribeLocal(FriendProgressItem friend);
}
