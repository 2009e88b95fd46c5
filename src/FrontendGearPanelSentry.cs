/*
 * Follows this object's enable state to activate or deactivate the gear menu; DoMenuExit clears
 * all discounts.
 */
using UnityEngine;

public class FrontendGearPanelSentry : MonoBehaviour 
{
	public FrontendGearMediator mediator;
	void OnEnable()
	{
		mediator.OnGearMenuActivate();
	}

	void OnDisable()
	{
		mediator.OnGearMenuDeactivate();
	}
	public void DoMenuExit()
	{
		mediator.ClearDiscounts();
	}
}
