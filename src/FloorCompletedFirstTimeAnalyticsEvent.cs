/// <summary>
/// Floor Completed First Time Analytics Event.
/// </summary>
public class FloorCompletedFirstTimeAnalyticsEvent : AnalyticsEvent 
{
	/// <summary>
	/// Name prefix for first completions. The suffix is appended with no separator, so "_Endless"
	/// gives "Floor.Completed_First_Time_Endless".
	/// </summary>
	private const string EventName = "Floor.Completed_First_Time";

	
	/// <summary>
	/// Takes the same parameters as the general floor-completed event except the NumSmartBombUsed
	/// attribute. The other fifteen attributes go to the base in parameter order, so floorNumber
	/// comes second and the three cumulative times come last. Whether a completion counts as the
	/// first is decided by the caller; nothing here checks it.
	/// </summary>
	public FloorCompletedFirstTimeAnalyticsEvent(string eventNamePostfix,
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
	/// Goes through the same SubmitEvent path as the other floor events. Tier is not overridden, so
	/// the base class's tier applies.
	/// </summary>
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
