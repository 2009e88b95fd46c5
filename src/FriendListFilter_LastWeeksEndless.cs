/// <summary>
/// Admits every friend and names each element from last week's endless results, so that higher
/// scores and more kills produce smaller leading numbers.
/// </summary>
public class FriendListFilter_LastWeeksEndless : FriendListFilter
{
	public override bool FilterFriend(FriendProgressItem friend)
	{
		return true;
	}

	public override string Describe(FriendProgressItem friend)
	{
		// A value of -1 in any of the three fields is read as zero before formatting.
		int endlessScore = (friend.lastWeeklyEndless != -1) ? friend.lastWeeklyEndless : 0;
		int enemiesKilled = (friend.lastWeeklyEndlessEnemiesKilled != -1) ? friend.lastWeeklyEndlessEnemiesKilled : 0;
		int perksUsed = (friend.lastWeeklyEndlessPerksUsed != -1) ? friend.lastWeeklyEndlessPerksUsed : 0;
		// Builds three fixed-width 10-digit fields and then the ID: int.MaxValue minus score,
		// int.MaxValue minus kills, then perks as they are. For example, score 500, kills 20 and
		// perks 3 give 2147483147, 2147483627 and 0000000003, then the ID. Invariant culture keeps
		// the digits the same in every locale.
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
		int endlessScore = (friend.lastWeeklyEndless != -1) ? friend.lastWeeklyEndless : 0;
		int enemiesKilled = (friend.lastWeeklyEndlessEnemiesKilled != -1) ? friend.lastWeeklyEndlessEnemiesKilled : 0;
		int perksUsed = (friend.lastWeeklyEndlessPerksUsed != -1) ? friend.lastWeeklyEndlessPerksUsed : 0;
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D10}{1:D10}{2:D10}{3}", new object[]
		{
			int.MaxValue - endlessScore,
			int.MaxValue - enemiesKilled,
			perksUsed,
			friend.playerID
		});
	}
}
