/// <summary>
/// Shows friends with an endless score above zero and names each one 9999 minus that score,
/// followed by the player ID. For example, a score of 120 gives 9879 followed by the ID. The local
/// player is named the same way.
/// </summary>
public class FriendListFilter_Endless : FriendListFilter
{
	public override bool FilterFriend(FriendProgressItem friend)
	{
		return friend.maxEndless > 0;
	}

	public override string Describe(FriendProgressItem friend)
	{
		return string.Format("{0}{1}", 9999 - friend.maxEndless, friend.playerID);
	}

	public override string DescribeLocal(FriendProgressItem friend)
	{
		return string.Format("{0}{1}", 9999 - friend.maxEndless, friend.playerID);
	}
}
