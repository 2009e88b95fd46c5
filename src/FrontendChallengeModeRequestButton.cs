/*
 * Clicking asks the challenge manager to request challenge mode.
 */
using UnityEngine;

public class FrontendChallengeModeRequestButton : MonoBehaviour
{
	public bool PlaceBet = false;

	void OnClick()
	{
		SingletonBehaviour<ChallengeMgr>.Instance.RequestChallengeMode();
	}
}
