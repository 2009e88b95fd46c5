/// <summary>
/// Reports a game-mode switch from the menu as "Menu.SwitchedGameMode". It carries the session,
/// player level, campaign progress, the NoCharacterLoaded value and the new-style game mode, and
/// submits through the provider's SubmitEvent.
/// </summary>
public class SwitchedModeAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "Menu.SwitchedGameMode";

	public SwitchedModeAnalyticsEvent(AnalyticsAttributes.SessionID sessionID,
	                                  AnalyticsAttributes.PlayerLevel playerLevel,
	                                  AnalyticsAttributes.CampaignProgress campaignProgress,
	                                  AnalyticsAttributes.NoCharacterLoaded noCharacterLoaded,
	                                  AnalyticsAttributes.NewStyleGameMode gameMode) : base(EventName,
		new IAnalyticsEventAttribute[]
		{
			sessionID,
			playerLevel,
			campaignProgress,
			noCharacterLoaded,
			gameMode,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}
}
