/// <summary>
/// Admits every friend and names each element from this week's endless results, so that higher
/// scores and more kills produce smaller leading numbers.
/// </summary>
public class FriendListFilter_WeeklyEndless : FriendListFilter
{
	public override bool FilterFriend(FriendProgressItem friend)
	{
		return true;
	}

	public override string Describe(FriendProgressItem friend)
	{
		// A value of -1 in any of the three fields is read as zero before formatting.
		int endlessScore = (friend.weeklyEndless != -1) ? friend.weeklyEndless : 0;
		int enemiesKilled = (friend.weeklyEndlessEnemiesKilled != -1) ? friend.weeklyEndlessEnemiesKilled : 0;
		int perksUsed = (friend.weeklyEndlessPerksUsed != -1) ? friend.weeklyEndlessPerksUsed : 0;
		// The fields are int.MaxValue minus score, int.MaxValue minus kills, and perks, each 10
		// digits wide, then the ID. For example, score 1000, kills 0 and perks 12 give 2147482647,
		// 2147483647 and 0000000012.
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D10}{1:D10}{2:D10}{3}", new object[]
		{
			int.MaxValue - endlessScore,
			int.MaxValue - enemiesKilled,
			perksUsed,
			friend.playerID
		});
	}

	public override string DescribeLocal(FriendProgressItem friend)
	{
		// The local player is named exactly as other players are.
		int endlessScore = (friend.weeklyEndless != -1) ? friend.weeklyEndless : 0;
		int enemiesKilled = (friend.weeklyEndlessEnemiesKilled != -1) ? friend.weeklyEndlessEnemiesKilled : 0;
		int perksUsed = (friend.weeklyEndlessPerksUsed != -1) ? friend.weeklyEndlessPerksUsed : 0;
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D10}{1:D10}{2:D10}{3}", new object[]
		{
			int.MaxValue - endlessScore,
			int.MaxValue - enemiesKilled,
			perksUsed,
			friend.playerID
		});
	}
}
