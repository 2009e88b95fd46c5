/// <summary>
/// Floor-completion event named "Floor.CompletedTierOne" plus a caller suffix, carrying the same
/// fifteen attributes as the first-time completion event. Unlike the other floor events, it
/// overrides Tier to report AnalyticsSubmitter.StatTier.TierOne, so any code reading Tier sees
/// TierOne whatever the base default is. The constructor forwards the name and attributes to the
/// base in parameter order, and Submit passes the event to the provider's SubmitEvent.
/// </summary>
public class FloorCompletedTierOneAnalyticsEvent : AnalyticsEvent 
{
	/// <summary>
	/// The suffix is appended with no separator, so "_Endless" gives
	/// "Floor.CompletedTierOne_Endless".
	/// </summary>
	private const string EventName = "Floor.CompletedTierOne";

	
	public FloorCompletedTierOneAnalyticsEvent(string eventNamePostfix,
										AnalyticsAttributes.SessionID sessionID,
										AnalyticsAttributes.FloorNumber floorNumber,
							        	AnalyticsAttributes.SuccessfulEvades successfulEvades,
							        	AnalyticsAttributes.StrikesReceived strikesReceived,
										AnalyticsAttributes.ReviveCount reviveCount,
										AnalyticsAttributes.TimeTaken timeTaken,
										AnalyticsAttributes.FloorSuccess floorSuccess,
										AnalyticsAttributes.SecondaryObjectivesCompleted secondaryObjectivesCompleted,
										AnalyticsAttributes.PerksActive perksActive,
										AnalyticsAttributes.ItemsUsed itemsUsed,
										AnalyticsAttributes.NumEnemiesKilled enemiesKilled,
										AnalyticsAttributes.ScoreAchieved scoreAchieved,
										AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
										AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
										AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime) :
																				base(EventName + eventNamePostfix,
	                                                                                sessionID,
	                                                                                floorNumber,
												        				    	successfulEvades,
												        						strikesReceived,
																				reviveCount,
																				timeTaken,
																				floorSuccess,
																				secondaryObjectivesCompleted,
																				perksActive,
																				itemsUsed,
																				enemiesKilled,
																				scoreAchieved,
																				cumulativeGameTime,
	                                                                            cumulativeMissionTime,
	                                                                            cumulativeEndlessModeTime)
	{
		
	}
	
	
	/// <summary>
	/// Returns a constant, so every instance reports TierOne no matter which floor or suffix it was
	/// built with.
	/// </summary>
	public override AnalyticsSubmitter.StatTier Tier
	{
		get
		{
			return AnalyticsSubmitter.StatTier.TierOne;	
		}
	}
	
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
