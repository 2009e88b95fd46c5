/*
 * Registers these scroll pips with the consumables mediator at start.
 */
using UnityEngine;

public class FrontendConsumablesDiscreteScrollPips : FrontendDiscreteScrollPips
{
	protected override void OnStart()
	{
		FrontendConsumablesMediator.GetFromCustomisationCentral().Register(this);
	}
}
