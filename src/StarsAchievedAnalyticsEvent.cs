/// <summary>
/// Reports stars earned on a floor, along with the score, player level, defense power and attack
/// power. The name is "Rewards.Stars_Achieved" with the postfix appended directly and no separator,
/// so postfix "_3" gives "Rewards.Stars_Achieved_3". Submit goes through the provider's
/// SubmitEvent.
/// </summary>
public class StarsAchievedAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Rewards.Stars_Achieved";

	public StarsAchievedAnalyticsEvent(string eventNamePostfix, AnalyticsAttributes.SessionID sessionID,
	                                   AnalyticsAttributes.FloorId floorID,
	                                   AnalyticsAttributes.ScoreAchieved scoreAchieved,
	                                   AnalyticsAttributes.PlayerLevel playerLevel,
	                                   AnalyticsAttributes.PlayerDefensePower playerDefensePower,
	                                   AnalyticsAttributes.PlayerAttackPower playerAttackPower) :
		base(EventName + eventNamePostfix, new IAnalyticsEventAttribute[]
		{
			sessionID,
			floorID,
			scoreAchieved,
			playerLevel,
			playerDefensePower,
			playerAttackPower,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
