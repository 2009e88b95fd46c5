public class FriendListFilter_WeeklyEndless : FriendListFilter
{
	public override bool FilterFriend(FriendProgressItem friend)
	{
		return true;
	}

	public override string Describe(FriendProgressItem friend)
	{
		// A value of -1 means no score this week and counts as 0; perks are not subtracted, so
		// fewer perks sort first on ties.
		int num = (friend.weeklyEndless != -1) ? friend.weeklyEndless : 0;
		int num2 = (friend.weeklyEndlessEnemiesKilled != -1) ? friend.weeklyEndlessEnemiesKilled : 0;
		int num3 = (friend.weeklyEndlessPerksUsed != -1) ? friend.weeklyEndlessPerksUsed : 0;
		return string.Format("{0}{1}{2}{3}", new object[]
		{
			9999 - num,
			9999 - num2,
			num3,
			friend.playerID
		});
	}

	public override string DescribeLocal(FriendProgressItem friend)
	{
		int num = (friend.weeklyEndless != -1) ? friend.weeklyEndless : 0;
		int num2 = (friend.weeklyEndlessEnemiesKilled != -1) ? friend.weeklyEndlessEnemiesKilled : 0;
		int num3 = (friend.weeklyEndlessPerksUsed != -1) ? friend.weeklyEndlessPerksUsed : 0;
		return string.Format("{0}{1}{2}{3}", new object[]
		{
			9999 - num,
			9999 - num2,
			num3,
			friend.playerID
		});
	}
}
