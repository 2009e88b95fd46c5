/*
 * Registers with the reward mediator in Start. AwardXP marks the reward triggered and tells the
 * mediator that ranking is complete. After AwardXPComplete, Update toggles the next chain element
 * exactly once, forcing a skip when the mediator is skipping.
 */
using UnityEngine;

public class FrontendRewardXP : MonoBehaviour
{
	private bool isTriggered = false;
	private bool isSkipping = false;
	
	private bool isChainTriggered = false;
	
	private FrontendRewardMediator myMediator;

	public FrontendChainableAdapter nextChainElement = null;

	public bool IsXPComplete { get; private set; }

    public void AwardXP()
    {
        isTriggered = true;
		myMediator.OnRankingComplete();
    }
	
	public void ForceSkipping()
	{
		isSkipping = true;		
	}

	void Start()
	{		
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
        myMediator.RegisterXPReward(this);
	}

    public void AwardXPComplete()
    {
        this.IsXPComplete = true;
    }

    void Update()
	{

		if(isTriggered)
		{
			// Refreshed every frame while triggered, even before XP completes.
			isSkipping = myMediator.IsSkipping();
				
			if(!IsXPComplete)
			{
				return;	
			}
			else
			{			
				if(!isChainTriggered)
				{
					if(nextChainElement != null)
					{
						nextChainElement.ToggleChainer();
						
						if(myMediator.IsSkipping())
						{
							nextChainElement.ForceSkip();
						}
					}
									
					// Set even with no next element, so this block runs only once.
					isChainTriggered = true;
				}
			}		
		}		
	}
}
