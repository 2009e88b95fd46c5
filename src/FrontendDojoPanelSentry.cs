/*
 * Clears the mediator's discounts when the dojo menu is exited.
 */
using UnityEngine;

public class FrontendDojoPanelSentry : MonoBehaviour {

	public FrontendDojoMediator mediator;

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
	
	public void DoMenuExit()
	{
		mediator.ClearDiscounts();
	}
}
