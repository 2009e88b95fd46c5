/*
 * Opens the shop prompt for the tattoo named by tattooUniqueID, applying the gold and coin
 * discounts first when both are nonzero. Returns false only if the customisation scene object is
 * missing.
 */
using UnityEngine;

public class IGM_PromptTattoo : IGMActionEvent
{
	public string tattooUniqueID;
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptTattoo()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
		if ( cObject == null ) return false;
		
		FrontendGearMediator frontendAPI = FrontendGearMediator.GetFromCustomisationCentral( );

		if(coinsDiscount != 0 && goldDiscount != 0)
		{
			frontendAPI.ApplyDiscount(tattooUniqueID, goldDiscount, coinsDiscount);
		}
		
		frontendAPI.PromptItem(tattooUniqueID);
		return true;
	}
}
