/// <summary>
/// Tutorial event whose name is "Tutorial.IGM_" followed by the caller's popup name, so each popup
/// reports under its own name. It records view time and the three cumulative play-time totals. The
/// constructor forwards that name and five attributes to the base, and Submit passes the event to
/// SubmitEvent.
/// </summary>
public class IGMPopupAnalyticsEvent : AnalyticsEvent 
{
	private const string EventName = "Tutorial.IGM_";
	
	
	public IGMPopupAnalyticsEvent(string IGMname,
								  AnalyticsAttributes.SessionID sessionID, 
									  AnalyticsAttributes.TimeViewed timeViewed,
									  AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
									  AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
									  AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime) :
																	   base(EventName + IGMname,
	                                                                        sessionID,
	                                                                        timeViewed,
																			cumulativeGameTime,
	                                                                        cumulativeMissionTime,
	                                                                        cumulativeEndlessModeTime)
	{
		
	}

	
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
