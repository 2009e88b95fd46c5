/*
 * Updates the item, perk and dojo analytics IDs before reloading the level just played; Execute
 * always returns true.
 */
using UnityEngine;

public class IGM_PromptLastPlayedLevel : IGMActionEvent
{

    public IGM_PromptLastPlayedLevel() {}

    public override bool Execute()
    {
        AnalyticsSubmitter.UpdateItemSwrveIDs();
        AnalyticsSubmitter.UpdatePerkSwrveIDs();
        AnalyticsSubmitter.UpdateDojoSwrveIDs();
        LevelManager.Instance.LoadLevelJustPlayed();
        return true;
    }
}
