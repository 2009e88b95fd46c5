/// <summary>
/// Shows friends whose furthest district and tower both match the given pair. Names use the same
/// 99-minus district, tower and floor digits plus the ID as the district filter, and the local
/// player gets a zero-prefixed name.
/// </summary>
public class FriendListFilter_TowerSummary : FriendListFilter
{
	public int districtID;

	public int towerID;

	public FriendListFilter_TowerSummary(int district, int tower)
	{
		this.districtID = district;
		this.towerID = tower;
	}

	public override bool FilterFriend(FriendProgressItem friend)
	{
		return friend.maxDistrict == this.districtID && friend.maxTower == this.towerID;
	}

	public override string Describe(FriendProgressItem friend)
	{
		return string.Format("{0}{1}{2}{3}", new object[]
		{
			99 - friend.maxDistrict,
			99 - friend.maxTower,
			99 - friend.maxFloor,
			friend.playerID
		});
	}

	public override string DescribeLocal(FriendProgressItem friend)
	{
		return string.Format("00000000{0}", friend.playerID);
	}
}
