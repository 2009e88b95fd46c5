using UnityEngine;

[AddComponentMenu("Frontend/Reward Screen Done Button")]
public class FrontendRewardScreenDoneButton : MonoBehaviour 
{
	private FrontendRewardMediator myMediator = null;
	private FrontendEffectsButtonTrigger effects = null;
	
	private void Start()
	{
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
        effects = gameObject.GetComponent<FrontendEffectsButtonTrigger>();
    }
    	
	private void OnClick()
	{
        // If we have an effects manager run it's effects before we exit.
        if (effects != null) effects.OnEffectsFinish += myMediator.OnTotalMoneyFinished;

        myMediator.OnSuccessScreenDone();
	}
}
