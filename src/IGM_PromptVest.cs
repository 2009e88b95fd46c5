/*
 * Opens the shop prompt for the clothing item named by vestUniqueId, applying the discounts first
 * only when both are nonzero. Returns false only if the customisation scene object is missing.
 */
using UnityEngine;

public class IGM_PromptVest : IGMActionEvent
{
	public string vestUniqueId;
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptVest()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
        if ( cObject == null ) return false;

		FrontendGearMediator frontendAPI = FrontendGearMediator.GetFromCustomisationCentral( );
		
		if(coinsDiscount != 0 && goldDiscount != 0)
		{
			frontendAPI.ApplyDiscount(vestUniqueId, goldDiscount, coinsDiscount);
		}
		
		frontendAPI.PromptItem(vestUniqueId);
		return true;
	}
}
