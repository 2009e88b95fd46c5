/// <summary>
/// Floor event named "Floor.Entered" plus a caller suffix. It records the floor number, campaign
/// progress, and the player's defense power, attack power and level. The constructor forwards the
/// joined name and six attributes to the base in parameter order, and Submit passes the event to
/// the provider's SubmitEvent.
/// </summary>
public class FloorEnteredAnalyticsEvent : AnalyticsEvent 
{
	private const string EventName = "Floor.Entered";

	
	public FloorEnteredAnalyticsEvent(string eventNamePostfix,
									  AnalyticsAttributes.SessionID sessionID, 
									  AnalyticsAttributes.FloorNumber floorNumber,
									  AnalyticsAttributes.CampaignProgress campaignProgress,
									  AnalyticsAttributes.PlayerDefensePower playerDefensePower,
									  AnalyticsAttributes.PlayerAttackPower playerAttackPower,
									  AnalyticsAttributes.PlayerLevel playerLevel) :
																	   base(EventName + eventNamePostfix,
	                                                                        sessionID,
	                                                                        floorNumber,
											        					    campaignProgress,
																			playerDefensePower,
											        						playerAttackPower,
																			playerLevel)
	{
		
	}
	
	
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
