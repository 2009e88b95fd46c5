/*
 * Ties friend-progress background loading to this component's enabled state. Enabling starts
 * loading only when the player is logged in, and disabling asks the tracker to stop. Both steps
 * are skipped when no tracker exists or the friend progress list is off.
 */
using UnityEngine;

public class FacebookStartBackgroundLoading : MonoBehaviour
{
	public void StartBackgroundLoading()
	{
		this.FriendProgressLoading(true);
	}

	public void OnEnable()
	{
		if (FacebookProxy.Instance.IsLoggedIn)
		{
			this.StartBackgroundLoading();
		}
	}

	public void OnDisable()
	{
		this.FriendProgressLoading(false);
	}

	private void FriendProgressLoading(bool bEnable)
	{
		if (SingletonBehaviour<FriendTrackerProxy>.Instance != null && FriendTrackerProxy.UseFriendProgressList())
		{
			if (bEnable)
			{
				SingletonBehaviour<FriendTrackerProxy>.Instance.StartBackgroundLoading();
			}
			else
			{
				SingletonBehaviour<FriendTrackerProxy>.Instance.StopBackgroundLoading();
			}
		}
	}
}
