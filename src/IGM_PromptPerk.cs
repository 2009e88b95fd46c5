/*
 * Opens the shop prompt for the perk named by perkUniqueTag, first applying the discount when both
 * amounts are nonzero. Returns false only when the customisation scene object cannot be found.
 */
using UnityEngine;

public class IGM_PromptPerk : IGMActionEvent
{
    public string perkUniqueTag;
    public float coinsDiscount = 0;
    public float goldDiscount = 0;

    public IGM_PromptPerk( )
    { }

    public override bool Execute( )
    {
        GameObject cObject = GameObject.Find( "CustomisationCentral" );
        if ( cObject == null ) return false;

        FrontendConsumablesMediator frontendAPI = FrontendConsumablesMediator.GetFromCustomisationCentral( );

        if ( coinsDiscount != 0 && goldDiscount != 0 )
        {
            frontendAPI.ApplyDiscount( perkUniqueTag, goldDiscount, coinsDiscount );
        }

        frontendAPI.PromptItem( perkUniqueTag );

        return true;
    }
}
