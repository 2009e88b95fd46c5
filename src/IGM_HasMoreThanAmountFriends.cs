public class IGM_HasMoreThanAmountFriends : IGMConditionEvent
{
	public int amount;
	
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		if (FriendTrackerProxy.Instance != null) {
			// The comparison is >=, so an amount of 3 is met by exactly three friends.
			return FriendTrackerProxy.Instance.FriendList().Count >= amount;
		}
		
		// Without the friend tracker the answer is false.
		return false;
	}
}
