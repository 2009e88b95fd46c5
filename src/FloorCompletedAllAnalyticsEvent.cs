/// <summary>
/// Floor event named "Floor.Completed_Any" that takes a snapshot when a floor ends. It records
/// objectives done, campaign progress, player level, active perks, the equipped gun, tattoo and
/// clothes, the floor ID, whether the floor succeeded, and the score. Unlike the floor events that
/// take a name suffix, its name is fixed, and it carries loadout attributes in place of combat
/// counters. The constructor forwards all eleven attributes to the base in parameter order, and
/// Submit passes the event to the provider's SubmitEvent.
/// </summary>
public class FloorCompletedAllAnalyticsEvent : AnalyticsEvent 
{
	/// <summary>
	/// No suffix is appended, so every instance reports under this same name.
	/// </summary>
	private const string EventName = "Floor.Completed_Any";

	
	public FloorCompletedAllAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
										   AnalyticsAttributes.SecondaryObjectivesCompleted secondaryObjectivesCompleted, 
										   AnalyticsAttributes.CampaignProgress campaignProgress,
										   AnalyticsAttributes.PlayerLevel playerLevel,
										   AnalyticsAttributes.PerksActive perksActive, 
								  		   AnalyticsAttributes.PlayerGunEquipped playerGunEquipped,
								  		   AnalyticsAttributes.PlayerTattooEquipped playerTattooEquipped,
								  		   AnalyticsAttributes.PlayerClothesEquipped playerClothesEquipped,
										   AnalyticsAttributes.FloorId floorId,
										   AnalyticsAttributes.FloorSuccess floorSuccess,
										   AnalyticsAttributes.ScoreAchieved scoreAchieved) :
																				base(EventName,
	                                                                                 sessionID,
	                                                                                 secondaryObjectivesCompleted,
	                                                                                  campaignProgress,
	                                                                                  playerLevel,
	                                                                                  perksActive,
								  													  playerGunEquipped,
																					  playerTattooEquipped,
								  													  playerClothesEquipped,
											                                          floorId,
											                                          floorSuccess,
											                                          scoreAchieved)
	{
		
	}
	
	
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
