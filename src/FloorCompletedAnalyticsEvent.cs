/// <summary>
/// Floor Completed Analytics Event.
/// </summary>
public class FloorCompletedAnalyticsEvent : AnalyticsEvent 
{
	/// <summary>
	/// Prefix of the event name. The constructor appends eventNamePostfix with no separator, so a
	/// suffix such as "_Endless" gives "Floor.Completed_Endless" and a null suffix leaves
	/// "Floor.Completed".
	/// </summary>
	private const string EventName = "Floor.Completed";

	
	/// <summary>
	/// Forwards sixteen attributes to the base in parameter order. These are the combat counters,
	/// time taken, success, objectives, perks, items, kills, the NumSmartBombUsed count (parameter
	/// gunsUsed) and the score, followed by the three cumulative play-time totals. Of the suffixed
	/// floor-completion events, this is the only one that takes the NumSmartBombUsed attribute.
	/// </summary>
	public FloorCompletedAnalyticsEvent(string eventNamePostfix,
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
										AnalyticsAttributes.NumSmartBombUsed gunsUsed,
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
																				gunsUsed,
																				scoreAchieved,
																				cumulativeGameTime,
	                                                                            cumulativeMissionTime,
	                                                                            cumulativeEndlessModeTime)
	{
		
	}
	
	
	/// <summary>
	/// Tier is not overridden here, so this event reports whatever tier the base class gives,
	/// unlike the tier-one variant.
	/// </summary>
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
