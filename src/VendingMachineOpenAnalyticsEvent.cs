/// <summary>
/// Event class for opening of the vending machine.
/// </summary>
public class VendingMachineOpenAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// Providers receive every vending-machine opening under this one name.
	/// </summary>
	private const string name = "vending.machine_open_new";
    
    /// <summary>
    /// Captures the player's state when the machine opens. After the session id it lists
    /// endless-wave time and wave reached, health, shield, smart bombs, vest charges left and used,
    /// currency, cumulative game and endless-mode times, and level, in that order.
    /// </summary>
    public VendingMachineOpenAnalyticsEvent (AnalyticsAttributes.SessionID sessionID,
        AnalyticsAttributes.EndlessWaveTime endlessWaveTime,  
        AnalyticsAttributes.EndlessWaveReached endlessWaveReached, 
        AnalyticsAttributes.CurrentHealth currentHealth, 
        AnalyticsAttributes.CurrentShield currentShield, 
        AnalyticsAttributes.SmartBombsRemaining smartBombsRemaining,  
        AnalyticsAttributes.VestChargesRemaining vestChargesRemaining, 
        AnalyticsAttributes.VestChargesUsed vestChargesUsed,
        AnalyticsAttributes.TotalCurrentCurrency totalCurrentCurrency, 
        AnalyticsAttributes.CumulativeGameTime comulativeGameTime, 
        AnalyticsAttributes.CumulativeEndlessModeTime comulativeEndlessModeTime,
         AnalyticsAttributes.PlayerLevel playerLevel) : base (name, new IAnalyticsEventAttribute[] { 
            sessionID, 
            endlessWaveTime, 
            endlessWaveReached, 
            currentHealth, 
            currentShield, 
            smartBombsRemaining,  
            vestChargesRemaining, 
            vestChargesUsed, 
            totalCurrentCurrency, 
            comulativeGameTime, 
            comulativeEndlessModeTime,
            playerLevel})
    {
    }

    /// <summary>
    /// Uses the provider's general SubmitEvent path with the Regular tier.
    /// </summary>
    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
	
}
