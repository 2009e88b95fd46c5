/// <summary>
/// Combat event named "Combat.Ranged_Damage" that records ranged damage for a floor. The damage
/// comes as five separate EnemyDamageCaused attributes, one per slot from enemy1 to enemy5. The
/// constructor forwards the session, the floor ID and those five values to the base in parameter
/// order, and Submit passes the event to the provider's SubmitEvent.
/// </summary>
public class RangedDamageAnalyticsEvent : AnalyticsEvent 
{
	private const string EventName = "Combat.Ranged_Damage";
	
	
	public RangedDamageAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
										AnalyticsAttributes.FloorId floorId, 
										AnalyticsAttributes.EnemyDamageCaused enemy1,
										AnalyticsAttributes.EnemyDamageCaused enemy2,
										AnalyticsAttributes.EnemyDamageCaused enemy3,
										AnalyticsAttributes.EnemyDamageCaused enemy4, 
										AnalyticsAttributes.EnemyDamageCaused enemy5) :
																	   base(EventName,
	                                                                        sessionID,
	                                                                        floorId,
											        					    enemy1,
											        						enemy2,
																			enemy3,
																			enemy4,
																			enemy5)
	{
		
	}
	
	
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		provider.SubmitEvent(this);
	}
}
