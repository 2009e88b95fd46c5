/// <summary>
/// Packs one tattoo-perk snapshot into a "tattoo.perks_used" event. The attributes are the session,
/// game mode, equipped tattoo and remaining perk slots, followed by three fixed groups of perk
/// item, time remaining and whether that perk applies to the game mode. The base class keeps this
/// exact order and gives the event the Regular tier. Submit hands the event to the provider's
/// general SubmitEvent path.
/// </summary>
public class TattooPerksUsedAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "tattoo.perks_used";
	
    public TattooPerksUsedAnalyticsEvent (AnalyticsAttributes.SessionID sessionID, 
        AnalyticsAttributes.GameMode mode, 
        AnalyticsAttributes.PlayerTattooEquipped tattooID, 
        AnalyticsAttributes.TattooPerkSlotsRemaining slotsRemaining,
        AnalyticsAttributes.TattooPerkItem perk1,
        AnalyticsAttributes.TattooPerkTimeRemaining perk1Timer,
        AnalyticsAttributes.PerkAppliesToGameMode perk1Applies,
        AnalyticsAttributes.TattooPerkItem perk2,
        AnalyticsAttributes.TattooPerkTimeRemaining perk2Timer,
        AnalyticsAttributes.PerkAppliesToGameMode perk2Applies,
        AnalyticsAttributes.TattooPerkItem perk3,
        AnalyticsAttributes.TattooPerkTimeRemaining perk3Timer,
        AnalyticsAttributes.PerkAppliesToGameMode perk3Applies) : base (EventName, new IAnalyticsEventAttribute[] { 
            sessionID, 
            mode, 
            tattooID,
            slotsRemaining,
            perk1,
            perk1Timer,
            perk1Applies,
            perk2,
            perk2Timer,
            perk2Applies,
            perk3,
            perk3Timer,
            perk3Applies
        })
    {
    }

    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
}
