/*
 * Two conditions read the frontend report card and pass only when its district, tower and floor
 * all equal the configured values and its result is Success for one class or Failure for the
 * other. Both return false when no CustomisationCentral object is in the scene, before any
 * mediator is fetched.
 */
using UnityEngine;

public class IGM_IsSpecificLevelComplete : IGMConditionEvent
{
    public int district;
    public int tower;
    public int floor;

    public override bool Evaluate(UnityEngine.GameObject owner)
    {
        GameObject customisationCentral = GameObject.Find("CustomisationCentral");
        if (!customisationCentral)
        {
            return false;
        }
        FrontendRewardMediator rewardMediator = FrontendRewardMediator.GetFromCustomisationCentral();
        FrontendReportCard reportCard = rewardMediator.GetReportCard();
        // A match on place alone isn't enough; a report card for the same floor with any other
        // result returns false.
        if (reportCard.district == district &&
            reportCard.tower == tower &&
            reportCard.floor == floor &&
            reportCard.result == FrontendReportCard.Result.Success)
        {
            return true;
        }
        return false;
    }
}

public class IGM_IsSpecificLevelFailed : IGMConditionEvent
{
    public int district;
    public int tower;
    public int floor;

    public override bool Evaluate(UnityEngine.GameObject owner)
    {
        GameObject customisationCentral = GameObject.Find("CustomisationCentral");
        if (!customisationCentral)
        {
            return false;
        }
        FrontendRewardMediator rewardMediator = FrontendRewardMediator.GetFromCustomisationCentral();
        FrontendReportCard reportCard = rewardMediator.GetReportCard();
        // Same three-way match as the completion check, differing only in requiring Failure.
        if (reportCard.district == district &&
            reportCard.tower == tower &&
            reportCard.floor == floor &&
            reportCard.result == FrontendReportCard.Result.Failure)
        {
            return true;
        }
        return false;
    }
}
