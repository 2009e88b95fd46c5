/// <summary>
/// Builds slot machine analytics events from the current state of a FrontendSlotMachine and a
/// SlotMachineSaveLoadHandler and submits them through AnalyticsSubmitter.Instance. Every send
/// method except SendSlotUserUpdateEvent first calls UpdateCommonAnalyticsAtributes, which rebuilds
/// the attribute fields from live values, so each event reflects the state at the moment it is
/// sent. Open, close, attempt-added and used events carry the session, consecutive-use and
/// attempts-left attributes plus their own extras. The average-data event adds six timing
/// attributes, and the user update event reports lifetime totals read straight from the save
/// handler.
/// </summary>
public class SlotMachineAnalyticsSender
{
	/// <summary>
	/// These fields hold the values of the latest refresh and are rebuilt before each event that
	/// uses them. They only pass values from UpdateCommonAnalyticsAtributes to the send methods.
	/// </summary>
	private AnalyticsAttributes.SlotConsecutivePlay slotConsequtivePlay;
	private AnalyticsAttributes.SlotCurrentAttempts slotCurrentAttempts;
	
	private AnalyticsAttributes.SlotAverageTimeBetweenOpen slotAverageTimeBetweenOpen;
    private AnalyticsAttributes.SlotMinTimeBetweenOpen slotMinTimeBetweenOpen;
	private AnalyticsAttributes.SlotMaxTimeBetweenOpen slotMaxTimeBetweenOpen;

	private AnalyticsAttributes.SlotAverageTimeBetweenOpenWithMultiplier slotAverageTimeBetweenOpenWithMultiplier;
    private AnalyticsAttributes.SlotMinTimeBetweenOpenWithMultiplier slotMinTimeBetweenOpenWithMultiplier;
	private AnalyticsAttributes.SlotMaxTimeBetweenOpenWithMultiplier slotMaxTimeBetweenOpenWithMultiplier;

	private AnalyticsAttributes.SessionID sessionID;

	/// <summary>
	/// Both references are kept and read at every send, not copied at construction.
	/// </summary>
	private FrontendSlotMachine frontendSlotMachine;
	private SlotMachineSaveLoadHandler saveLoadHandler;

	public SlotMachineAnalyticsSender(FrontendSlotMachine frontendSlotMachine, SlotMachineSaveLoadHandler saveLoadHandler)
	{
		this.frontendSlotMachine = frontendSlotMachine;
		this.saveLoadHandler = saveLoadHandler;
	}

	/// <summary>
	/// Rebuilds all nine attributes even when an event uses only three. The session ID comes from
	/// AnalyticsSubmitter, consecutive uses from the slot machine, and attempts and hour statistics
	/// from the save handler.
	/// </summary>
	private void UpdateCommonAnalyticsAtributes()
	{
		sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
		
		slotConsequtivePlay = new AnalyticsAttributes.SlotConsecutivePlay(frontendSlotMachine.ConsecutiveUses);
		slotAverageTimeBetweenOpen = new AnalyticsAttributes.SlotAverageTimeBetweenOpen(saveLoadHandler.AverageHoursBetweenUses);
		slotCurrentAttempts = new AnalyticsAttributes.SlotCurrentAttempts(saveLoadHandler.attemptsLeft);
		slotMinTimeBetweenOpen = new AnalyticsAttributes.SlotMinTimeBetweenOpen(saveLoadHandler.MinHoursBetweenOpen);
		slotMaxTimeBetweenOpen = new AnalyticsAttributes.SlotMaxTimeBetweenOpen(saveLoadHandler.MaxHoursBetweenOpen);

		slotAverageTimeBetweenOpenWithMultiplier = new AnalyticsAttributes.SlotAverageTimeBetweenOpenWithMultiplier(saveLoadHandler.AverageHoursBetweenOpenWithMultiplier);
		slotMinTimeBetweenOpenWithMultiplier = new AnalyticsAttributes.SlotMinTimeBetweenOpenWithMultiplier(saveLoadHandler.MinHoursBetweenOpenWithMultiplier);
		slotMaxTimeBetweenOpenWithMultiplier = new AnalyticsAttributes.SlotMaxTimeBetweenOpenWithMultiplier(saveLoadHandler.MaxHoursBetweenOpenWithMultiplier);
	}

	public void SendOpenAnalyticsEvent()
	{
		UpdateCommonAnalyticsAtributes();
		SlotMachineOpenEvent slotMachineOpenAnalyticsEvent = new SlotMachineOpenEvent (sessionID, slotConsequtivePlay, slotCurrentAttempts);
		AnalyticsSubmitter.Instance.Submit (slotMachineOpenAnalyticsEvent);
	}

	public void SendOpenAverageDataAnalyticsEvent()
	{
		UpdateCommonAnalyticsAtributes();
	    SlotMachineOpenAverageDataEvent slotMachineOpenAverageDataAnalyticsEvent = new SlotMachineOpenAverageDataEvent (sessionID, slotConsequtivePlay, slotCurrentAttempts,
	                                                                                                                     slotAverageTimeBetweenOpen, slotMinTimeBetweenOpen, slotMaxTimeBetweenOpen,
	                                                                                                                     slotAverageTimeBetweenOpenWithMultiplier, slotMinTimeBetweenOpenWithMultiplier, slotMaxTimeBetweenOpenWithMultiplier);
	    AnalyticsSubmitter.Instance.Submit(slotMachineOpenAverageDataAnalyticsEvent);
	}

	public void SendClosedAnalyticsEvent()
	{
		UpdateCommonAnalyticsAtributes();
		SlotMachineCloseEvent slotMachineCloseAnalyticsEvent = new SlotMachineCloseEvent (sessionID, slotConsequtivePlay, slotCurrentAttempts);
		AnalyticsSubmitter.Instance.Submit (slotMachineCloseAnalyticsEvent);
	}

	public void SendAttemptAddedEvent(bool boughtCoins)
	{
		UpdateCommonAnalyticsAtributes();
		SlotMachineAttemptAddedEvent slotMachineAttemptAddedEvent = new SlotMachineAttemptAddedEvent (sessionID, slotConsequtivePlay, slotCurrentAttempts, new AnalyticsAttributes.SlotBoughtCashBeforeAttemptPurchase(boughtCoins));
		AnalyticsSubmitter.Instance.Submit (slotMachineAttemptAddedEvent);
	}

	/// <summary>
	/// The three reel values are sent together as one win-combination attribute, alongside the gold
	/// and cash won by this use.
	/// </summary>
	public void SendUsedEvent(int reelA, int reelB, int reelC, int goldAmount, int cashAmount)
	{
		UpdateCommonAnalyticsAtributes();
		SlotMachineUsedEvent slotMachineUsedAnalyticsEvent = new SlotMachineUsedEvent (sessionID, slotConsequtivePlay, slotCurrentAttempts, new AnalyticsAttributes.SlotWinCombination (reelA, reelB, reelC), new AnalyticsAttributes.SlotGoldWinAmount(goldAmount), new AnalyticsAttributes.SlotCashWinAmount(cashAmount));
		AnalyticsSubmitter.Instance.Submit (slotMachineUsedAnalyticsEvent);
	}

	/// <summary>
	/// Unlike the other sends this skips the refresh, so it carries no session or attempt data,
	/// only the three running totals.
	/// </summary>
	public void SendSlotUserUpdateEvent()
	{
		AnalyticsSubmitter.Instance.Submit(new SlotMachineUserUpdateAnalyticsEvent(new AnalyticsAttributes.SlotGoldWinAmount(saveLoadHandler.TotalSlotGoldEarned),
																							new AnalyticsAttributes.SlotCashWinAmount(saveLoadHandler.TotalSlotCashEarned),
																							new AnalyticsAttributes.SlotCashSpentAmount(saveLoadHandler.TotalSlotCashSpent)));
	}
}
