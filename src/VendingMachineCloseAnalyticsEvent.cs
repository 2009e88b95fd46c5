/// <summary>
/// Event class for closing of the vending machine.
/// </summary>
public class VendingMachineCloseAnalyticsEvent : AnalyticsEvent
{
	/// <summary>
	/// Pairs with the "vending.machine_open_new" event from VendingMachineOpenAnalyticsEvent.
	/// </summary>
	private const string name = "vending.machine_close";

    /// <summary>
    /// The attribute list matches VendingMachineOpenAnalyticsEvent's field for field and in the
    /// same order. As a result, the open and close events differ only by name and by the values
    /// captured when each one is built.
    /// </summary>
    public VendingMachineCloseAnalyticsEvent (AnalyticsAttributes.SessionID sessionID,
        AnalyticsAttributes.VendingMachinePurchaseAmount vendingMachinePurchaseAmount, 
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
            comulativeEndlessModeTime ,
            playerLevel
        })
    {
    }
    
    /// <summary>
    /// Goes through the provider's general SubmitEvent path with the Regular tier.
    /// </summary>
    public override void Submit (IAnalyticsSolutionProvider provider)
    {
		provider.SubmitEvent (this);
    }
	
}
