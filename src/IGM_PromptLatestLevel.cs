/// <summary>
/// Updates item, perk and dojo analytics IDs before loading the latest level; Execute always
/// returns true.
/// </summary>
public class IGM_PromptLatestLevel : IGMActionEvent
{

    public IGM_PromptLatestLevel() {}

    public override bool Execute()
    {
        AnalyticsSubmitter.UpdateItemSwrveIDs();
        AnalyticsSubmitter.UpdatePerkSwrveIDs();
        AnalyticsSubmitter.UpdateDojoSwrveIDs();
        LevelManager.Instance.LoadLatestLevel();
        return true;
    }
}
