/// <summary>
/// Combat event named "Combat.Combo_List" that records the combo list for one floor in a session.
/// The constructor passes the fixed name and three attributes to the base, and Submit hands the
/// event to the provider's SubmitEvent.
/// </summary>
public class ComboListAnalyticsEvent : AnalyticsEvent 
{
	private const string EventName = "Combat.Combo_List";
	
	
	public ComboListAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
										AnalyticsAttributes.FloorId floorId, 
										AnalyticsAttributes.ComboList comboList) :
																	   base(EventName,
	                                                                        sessionID,
	                                                                        floorId,
											        					    comboList)
	{
		
	}
	
	
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
