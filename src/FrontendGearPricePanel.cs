/*
 * Queues a price-panel refresh on the mediator at Start and on each later enable; the mediator's
 * Update carries it out.
 */
using UnityEngine;

public class FrontendGearPricePanel : MonoBehaviour 
{
	FrontendGearMediator	myMediator;
	bool					isInitialised;
	void Start()
	{
		myMediator = FrontendGearMediator.GetFromCustomisationCentral();
		myMediator.QueuePricePanelUpdate();
		isInitialised = true;
	}

	void Update()
	{
	}

	void OnEnable()
	{
		if(isInitialised)
		{
			myMediator.QueuePricePanelUpdate();
		}
	}
}
