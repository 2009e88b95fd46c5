/*
 * Ties the panel's enable and disable to the mediator's menu activate and deactivate calls, and
 * clears all discounts on menu exit.
 */
using UnityEngine;

public class FrontendConsumablesPanelSentry : MonoBehaviour
{
	public FrontendConsumablesMediator mediator;
	
	void OnEnable()
	{
		mediator.OnConsumablesMenuActivate();
	}
	
	void OnDisable()
	{
		mediator.OnConsumablesMenuDeactivate();
	}

	public void DoMenuExit()
	{
		mediator.ClearDiscounts();
	}
}
