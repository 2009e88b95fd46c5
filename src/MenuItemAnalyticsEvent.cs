/// <summary>
/// Sent when a shop item has been looked at for more than two seconds. The item's Swrve id is
/// appended to the name, for example "Menu.Item_Viewed_GUN_01".
/// </summary>
public class MenuItemAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Menu.Item_Viewed_";

	public MenuItemAnalyticsEvent(string itemSwrveID,
	                              AnalyticsAttributes.SessionID sessionID,
	                              AnalyticsAttributes.TimeSpentInMenu timeSpentInMenu,
	                              AnalyticsAttributes.PlayerLevel playerLevel,
	                              AnalyticsAttributes.CampaignProgress campaignProgress)
		: base(EventName + itemSwrveID, new IAnalyticsEventAttribute[]
		{
			sessionID,
			timeSpentInMenu,
			playerLevel,
			campaignProgress,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
