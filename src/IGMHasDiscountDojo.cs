/*
 * A condition whose main-menu check is true only when the dojo mediator exists and reports
 * discounts.
 */
using UnityEngine;

public class IGMHasDiscountDojo : IGMCondition
{
	private bool DoMyTest()
	{
		FrontendDojoMediator mediator = FrontendDojoMediator.GetFromCustomisationCentral();
		if(mediator)
		{
			return mediator.HasDiscounts();
		}
		return false;		
	}
	
	public override void OnMainMenuEntry()
	{
		BaseDoMainMenuEntryUpdate(DoMyTest());
	}
}
