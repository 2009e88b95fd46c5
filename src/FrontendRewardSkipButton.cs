/*
 * Forwards clicks to the reward mediator's skip handler; the mediator is looked up in Start.
 */
using UnityEngine;

public class FrontendRewardSkipButton : MonoBehaviour
{
	private FrontendRewardMediator myMediator;

	void Start()
	{
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();	
	}
	
	void OnClick()
	{
		myMediator.OnClickSkip();
	}
}
