/*
 * Shows the number of completed challenges on a label, and shows a notification object only while
 * that count is above zero. The count refreshes at Start and whenever the challenge manager
 * reports a swap or a completion. LateUpdate reapplies the wanted visibility every frame, which
 * undoes any other toggling of the object.
 */
using UnityEngine;
	
public class FrontendChallengeNotification : MonoBehaviour
{
	public UILabel NotificationLabel;
	public GameObject NotificationObject;

	private bool desiredActiveFlag = false;

	void Start()
	{
		SingletonBehaviour<ChallengeMgr>.Instance.OnChallengeSwap += OnChallengeSwap;
		SingletonBehaviour<ChallengeMgr>.Instance.OnComplete += OnChallengeComplete;

		RefreshDisplay();
	}

	void Update()
	{
	}

	void OnEnable()
	{
		// Only the wanted flag is set here; the label text waits for the next refresh.
		desiredActiveFlag = SingletonBehaviour<ChallengeMgr>.Instance.GetCompletedChallenges() > 0;
	}
		
	void RefreshDisplay()
	{
		int numRewards = SingletonBehaviour<ChallengeMgr>.Instance.GetCompletedChallenges();

		NotificationLabel.text = numRewards.ToString();

		if (NotificationObject != null)
		{
			if (numRewards > 0)
			{
				desiredActiveFlag = true;
				NotificationObject.SetActive(true);
			}
			else
			{
				desiredActiveFlag = false;
				NotificationObject.SetActive(false);
			}
		}
	}

	void OnChallengeSwap(Challenge challenge, string challengeRef)
	{
		RefreshDisplay();
	}

	void OnChallengeComplete(Challenge challenge)
	{
		RefreshDisplay();
	}

	void OnDestroy()
	{
		// The manager can already be gone during teardown, in which case unsubscribing is skipped.
		if (SingletonBehaviour<ChallengeMgr>.Instance == null)
		{
			return;
		}

		SingletonBehaviour<ChallengeMgr>.Instance.OnChallengeSwap -= OnChallengeSwap;
		SingletonBehaviour<ChallengeMgr>.Instance.OnComplete -= OnChallengeComplete;
	}

	void LateUpdate() // to prevent flickering when trying to keep notification visible.
	{
		if (NotificationObject != null)
		{
			if (NotificationObject.activeSelf != desiredActiveFlag)
			{
				NotificationObject.SetActive(desiredActiveFlag);
			}
		}
	}

}
