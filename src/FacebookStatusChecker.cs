/*
 * Exposes Facebook and friend-tracker state as read-only properties that a PlayMaker FSM or other
 * callers can poll. On Awake it sends the assigned FSM a fixed event, if an FSM is set.
 */
using UnityEngine;

public class FacebookStatusChecker : MonoBehaviour
{
	public PlayMakerFSM fsm;

	private void Awake()
	{
		if (this.fsm != null)
		{
			this.fsm.SendEvent("FacebookStatusChecker_Awake");
		}
	}

	public bool facebook_is_ready
	{
		get
		{
			return FacebookProxy.IsIntegrationReady;
		}
	}

	public bool facebook_is_logged_in
	{
		get
		{
			return FacebookProxy.Instance.IsLoggedIn;
		}
	}

	public bool have_friends_finished_loading
	{
		get
		{
			return SingletonBehaviour<FriendTrackerProxy>.Instance.AreAllFriendsLoaded();
		}
	}

	public int facebook_number_of_friends
	{
		get
		{
			return SingletonBehaviour<FriendTrackerProxy>.Instance.FriendListCount;
		}
	}
}
