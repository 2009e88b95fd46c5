/*
 * Builds and submits a tattoo perk no-buy analytics event. It reads the current gear ID from the
 * gear mediator and asks the persistent customisation player how many perk slots that tattoo has
 * left. It also measures the time since the mediator's timeEnteredTattoos, then submits all of
 * these together with the session ID.
 */
using System;
using UnityEngine;

public class TattooPerkAnalyticsContainer : MonoBehaviour
{
    public void FireNoBuyAnalyticsEvent()
    {
        CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
        FrontendGearMediator fromCustomisationCentral = FrontendGearMediator.GetFromCustomisationCentral();
        string currentGearID = fromCustomisationCentral.GetCurrentGearID();

        AnalyticsAttributes.SessionID sessionIDAttribute = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
        AnalyticsAttributes.TattooBoughtPerkFor tattooPerkBoughtFor = new AnalyticsAttributes.TattooBoughtPerkFor(currentGearID);
        AnalyticsAttributes.TattooPerkSlotsRemaining perkSlotsRemainingAttribute = new AnalyticsAttributes.TattooPerkSlotsRemaining(persistentInstance.GetRemainingSlotsOnTattoo(currentGearID));
        AnalyticsAttributes.TimeSpentInMenu timeSpent = new AnalyticsAttributes.TimeSpentInMenu(DateTime.UtcNow - fromCustomisationCentral.timeEnteredTattoos);

        TattooPerksNoBuyAnalyticsEvent evt = new TattooPerksNoBuyAnalyticsEvent(sessionIDAttribute, tattooPerkBoughtFor, perkSlotsRemainingAttribute, timeSpent);
        AnalyticsSubmitter.Instance.Submit(evt);
    }
}
