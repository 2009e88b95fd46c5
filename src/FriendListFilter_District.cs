/// <summary>
/// Shows friends whose furthest district equals the given ID. Names are built from progress values
/// followed by the player ID, and the local player's name starts with a run of zeros.
/// </summary>
public class FriendListFilter_District : FriendListFilter
{
	private int districtID;

	public FriendListFilter_District(int district)
	{
		this.districtID = district;
	}

	public override bool FilterFriend(FriendProgressItem friend)
	{
		return friend.maxDistrict == this.districtID;
	}

	public override string Describe(FriendProgressItem friend)
	{
		// Each value is subtracted from 99 without padding. For example, district 2, tower 3,
		// floor 10 and ID abc give 979689abc.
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
