/// <summary>
/// Event class for weapon performance
/// </summary>
public class WeaponUseAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Tutorial.Weapon_Usage";
	
    /// <summary>
    /// After the session and item, five enemy slots follow as hit/killed pairs, so the list runs
    /// hit1, killed1, hit2, killed2 and so on. That makes twelve attributes, so a ten-item cap such
    /// as the Android Flurry provider's would drop the fifth slot's pair.
    /// </summary>
    public WeaponUseAnalyticsEvent (AnalyticsAttributes.SessionID sessionID, 
        AnalyticsAttributes.InventoryItem itemId,
        AnalyticsAttributes.EnemyTypeHit enemyHit1,
        AnalyticsAttributes.EnemyTypeKilled enemyDead1,
        AnalyticsAttributes.EnemyTypeHit enemyHit2,
        AnalyticsAttributes.EnemyTypeKilled enemyDead2,
        AnalyticsAttributes.EnemyTypeHit enemyHit3,
        AnalyticsAttributes.EnemyTypeKilled enemyDead3,
        AnalyticsAttributes.EnemyTypeHit enemyHit4,
        AnalyticsAttributes.EnemyTypeKilled enemyDead4,
        AnalyticsAttributes.EnemyTypeHit enemyHit5,
        AnalyticsAttributes.EnemyTypeKilled enemyDead5) : base (EventName, new IAnalyticsEventAttribute[] {
            sessionID,
            itemId,
            enemyHit1,
            enemyDead1,
            enemyHit2,
            enemyDead2,
            enemyHit3,
            enemyDead3,
            enemyHit4,
            enemyDead4,
            enemyHit5,
            enemyDead5})
    {
    }
    
    /// <summary>
    /// Goes through the provider's general SubmitEvent path.
    /// </summary>
    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
}
