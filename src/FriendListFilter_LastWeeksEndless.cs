public class FriendListFilter_LastWeeksEndless : FriendListFilter
{
	public override bool FilterFriend(FriendProgressItem friend)
	{
		return true;
	}

	public override string Describe(FriendProgressItem friend)
	{
		// Same ranking as the weekly filter, over last week's fields; -1 is read as no score and
		// counts as 0.
		int num = (friend.lastWeeklyEndless != -1) ? friend.lastWeeklyEndless : 0;
		int num2 = (friend.lastWeeklyEndlessEnemiesKilled != -1) ? friend.lastWeeklyEndlessEnemiesKilled : 0;
		int num3 = (friend.lastWeeklyEndlessPerksUsed != -1) ? friend.lastWeeklyEndlessPerksUsed : 0;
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
		int num = (friend.lastWeeklyEndless != -1) ? friend.lastWeeklyEndless : 0;
		int num2 = (friend.lastWeeklyEndlessEnemiesKilled != -1) ? friend.lastWeeklyEndlessEnemiesKilled : 0;
		int num3 = (friend.lastWeeklyEndlessPerksUsed != -1) ? friend.lastWeeklyEndlessPerksUsed : 0;
		return string.Format("{0}{1}{2}{3}", new object[]
		{
			9999 - num,
			9999 - num2,
			num3,
			friend.playerID
		});
	}
}
