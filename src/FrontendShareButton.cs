/*
 * Sends Facebook shares and reports each result through ShareComplete, which raises a success or
 * failure event on the FSM if one is set. A level-up share uses the player's current level. Tower
 * and district shares read the mediator's report card and report failure at once when there is
 * none. A taunt shares a localised story with the Target friend.
 */
using UnityEngine;

public class FrontendShareButton : MonoBehaviour
{
    public string Target { set; get; }
    public PlayMakerFSM Fsm;
    public float EditorSleepTime;

    /// <summary>
    /// A missing mediator reports failure with a message and returns null. A missing report card
    /// returns null without reporting.
    /// </summary>
    FrontendReportCard GetReportCard()
    {
        FrontendRewardMediator mediator = FrontendRewardMediator.GetFromCustomisationCentral();

        if (mediator == null)
        {
            ShareComplete(false, "Reward mediator not found.");
            return null;
        }

        FrontendReportCard reportCard = mediator.GetReportCard();
        
        if (reportCard == null)
        {
            return null;
        }

        return reportCard;
    }

    public void ShareLevelUp()
    {
        int level = CustomisationPlayer.GetPersistentInstance().GetCurrentLevel();

        OpenGraphLevel levelUp = new OpenGraphLevel(level);
        // ShareComplete is passed as the result callback, so the FSM event follows once the share
        // finishes.
        levelUp.Reach(true, ShareComplete);
    }

    public void ShareTowerComplete()
    {
        FrontendReportCard reportCard = GetReportCard();

        if (reportCard == null)
        {
            ShareComplete(false, string.Empty);
            return;
        }

        OpenGraphTower towerComplete = new OpenGraphTower(reportCard.district, reportCard.tower);
        towerComplete.Complete(true, ShareComplete);
    }

    public void ShareDistrictComplete()
    {
        FrontendReportCard reportCard = GetReportCard();

        if (reportCard == null)
        {
            ShareComplete(false, string.Empty);
            return;
        }
        
        OpenGraphDistrict districtComplete = new OpenGraphDistrict(reportCard.district);
        districtComplete.Complete(true, ShareComplete);
    }

    public void ShareTaunt()
    {
        // With no target, this returns without calling ShareComplete, so no FSM event is sent.
        if (string.IsNullOrEmpty(Target))
        {
            return;
        }

        string title = Localization.instance.Get("FacebookStory_Title");
        string msg = Localization.instance.Get("FacebookStory_Body");
        FacebookProxy.Instance.StartShareWithFriends(title, msg, new string[] { Target }, ShareComplete);
    }

    /// <summary>
    /// Does nothing without an FSM; the error text is not used.
    /// </summary>
    void ShareComplete(bool success, string error)
    {
        if (Fsm == null)
        {
            return;
        }

        if (success)
        {
            Fsm.SendEvent("Facebook_Share_Success");
        }
        else
        {
            Fsm.SendEvent("Facebook_Share_Failure");
        }
    }
}
