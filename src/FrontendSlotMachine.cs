using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Screen controller for the slot: builds the three reels, forwards handle and purchase events to
/// the PlayMaker FSM, and pays out and reports results.
/// </summary>
public class FrontendSlotMachine : MonoBehaviour 
{
    public FrontendSlotReel slotReelPrefab;
    public Transform slotReelAnchorA;
    public Transform slotReelAnchorB;
    public Transform slotReelAnchorC;

    public FrontendSlotButton slotButton;
    
    private SlotMachine slotMachine;

    private FrontendSlotReel frontendReelA;
    private FrontendSlotReel frontendReelB;
    private FrontendSlotReel frontendReelC;

    // the state machine attached (for changing states)
    public PlayMakerFSM fsm;
    
    public GameObject slotButtonObject
    {
        get { return slotButton.gameObject; }
        set { 
            if(value != null)
                slotButton = value.GetComponent<FrontendSlotButton>(); 
        }
    }

    // delay between starts of reel spinning
    public float delayBetweenReelStarts = 0.1f;

    // delay of when stopping reels in animation
    public float delayBetweenReelStops = 1.0f;
    
    // delay before machine is usable again (after spin has completely stopped)
    public float delayBeforeUsableAgain = 1.0f;

    public float multiplierBaseValue = 1.0f;
    public float multiplierMaxValue = 2.0f;
    public float multiplierIncrease = 0.2f;

    // counter of the win sets cycled through
    private int winSetCounter = 0;

    // the price to buy one attempt
    public int attemptPrice = 500;

    public int AttemptPrice
    {
        get
        {
            int realAttemptPrice = 0;
            if (SwrveAnalyticsProvider.AbTestContainer.SlotAttemptPriceModifier.HasValue)
            {
                realAttemptPrice = SwrveAnalyticsProvider.AbTestContainer.SlotAttemptPriceModifier.Value;
            }
            // A test price of zero or below falls back to the inspector price, so the price can
            // never be set to zero.
            return realAttemptPrice > 0 ? realAttemptPrice : attemptPrice; // you cannot change to be 0
        }
    }
    
    public int ResetCounters
    {
        set {
            winSetCounter = value;
        }
    }

    public int NextWinSetIndex
    {
        get
        {
            // if we havent cycled through all win sets, cycle through them n' return appropriate value
            if (winSetCounter < customisationMgr.allSlotMachineWinSets.Count)
            {
                // Post-increment: returns 0, 1, 2, … once per win set, then -1 until ResetCounters
                // sets the counter again.
                return winSetCounter++;
            }

            // else return -1 to set as free
            return -1;
        }
    }
   
    public string ResultLocalisationKey { get { return slotMachine.LastWinSet.localisationKey; } }

    public string ResultDisplayString
    {
        get
        {
            // check result winset
            SlotWinSet winSet = slotMachine.LastWinSet;

            // setup a winamount and check multiplier
            int winAmount = (int)(winSet.winAmount * saveLoadHandler.RewardMultiplier);

            // return a formatted string with winamount
            switch (winSet.currencyType)
            {
                case CurrencyType.Cash:
                    return string.Format("{0:n0}", winAmount) + "[-]";
                case CurrencyType.Gold:
                    return string.Format("{0:n0}", winAmount) + "[-]";
                case CurrencyType.Real:
                    return "Wait you want to give the player real money back???";
                default:
                    return string.Empty;
            }
        }
    }
    public int ResultWinSetIndex { get { return slotMachine.LastWinSetIndex; } }
    public int ResultTypeOfCurrency
    {
        get
        {
            // check result winset
            SlotWinSet winSet = slotMachine.LastWinSet;

            // return the index of the currency type
            switch (winSet.currencyType)
            {
                case CurrencyType.Cash:
                    return 0;
                case CurrencyType.Gold:
                    return 1;
                case CurrencyType.Real:
                    return 2;
                default:
                    return -1;
            }
        }
    }

    public int AttemptsLeft { get { return slotMachine.AttemptsLeft; } }

    public int ConsecutiveUses { get; set; }

    public bool CanBeUsed { get { return slotMachine.CanBeUsed && !isAnimating; } }

    public bool MaxAttemptsReached { get { return !slotMachine.CanAttemptsBeAdded; } }

    /// <summary>
    /// Formatted with the current culture, so the decimal separator depends on the device.
    /// </summary>
    public string MultiplierStartValue { get { return slotButton.RealMultiplierStartValue.ToString(); } }
    public string MultiplierMaxValue { get { return slotButton.RealMultiplierMaxValue.ToString(); } }
    public string MultiplierIncreaseValue { get { return slotButton.RealMultiplierIncreaseValue.ToString(); } }
    public string MultiplierCurrentValue { get { return saveLoadHandler.RewardMultiplier.ToString(); } }

    /// <summary>
    /// Each read returns the current value and advances by the increase, so it is read repeatedly
    /// to list each step; setting any value restarts at the start value. With start 1.0, increase
    /// 0.2 and max 2.0 it yields 1.0 … 2.0, then "done" (2.2 + 0.2 is not below 2.3).
    /// </summary>
    public string NextRealMultiplierValue
    {
        get
        {
            // store current value
            float previousValue = nextMultiplierValue;

            // one or more of the modyfiers is for some reason corrupt
            if (slotButton.RealMultiplierMaxValue < 0.0f || slotButton.RealMultiplierIncreaseValue <= 0.0f || slotButton.RealMultiplierStartValue < 0.0f)
            {
                // A negative test value, or an increase of zero, would stop the list from ending,
                // so either ends it at once.
                return "done";
            }

            // we have not reached the end
            if (nextMultiplierValue + slotButton.RealMultiplierIncreaseValue < slotButton.RealMultiplierMaxValue + 1.5f * slotButton.RealMultiplierIncreaseValue)
            {
                // increment counter
                nextMultiplierValue += slotButton.RealMultiplierIncreaseValue;

                return previousValue.ToString();
            }

            // we have reached the end
            return "done";
        }
        set
        {
            // set to min
            nextMultiplierValue = slotButton.RealMultiplierStartValue;
        }
    }

    float nextMultiplierValue;

    CustomisationMgr customisationMgr;
    CustomisationPlayer customisationPlayer;

    SlotMachineSaveLoadHandler saveLoadHandler;
    SlotMachineAnalyticsSender analyticsSender;

    bool initialised = false;

    int cashCount = 0;
    
    bool isAnimating = false;

    void Awake()
    {
        customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
        customisationPlayer = CustomisationPlayer.GetPersistentInstance();

        // get save load handler presicely from frontendslotbutton to make sure we are not having two instances
        saveLoadHandler = slotButton.saveLoadHandler;
        
        // create a slot machine object after which we can instantiate reels
        SlotMachineIngameFactory factory = new SlotMachineIngameFactory(saveLoadHandler);
        slotMachine = factory.GetSlotMachine();

        // create and position reel a
        frontendReelA = (FrontendSlotReel)Instantiate(slotReelPrefab, slotReelAnchorA.position, Quaternion.identity);
        frontendReelA.transform.parent = slotReelAnchorA.transform;
        frontendReelA.transform.localScale = Vector3.one;
        // The tiles must be gathered before InitReel, which moves and picks from that list.
        frontendReelA.PopulateInactive();
        frontendReelA.InitReel(slotMachine.reelDefinition_A);

        // create and position reel b
        frontendReelB = (FrontendSlotReel)Instantiate(slotReelPrefab, slotReelAnchorB.position, Quaternion.identity);
        frontendReelB.transform.parent = slotReelAnchorB.transform;
        frontendReelB.transform.localScale = Vector3.one;
        frontendReelB.PopulateInactive();
        frontendReelB.InitReel(slotMachine.reelDefinition_B);

        // create and position reel c
        frontendReelC = (FrontendSlotReel)Instantiate(slotReelPrefab, slotReelAnchorC.position, Quaternion.identity);
        frontendReelC.transform.parent = slotReelAnchorC.transform;
        frontendReelC.transform.localScale = Vector3.one;
        frontendReelC.PopulateInactive();
        frontendReelC.InitReel(slotMachine.reelDefinition_C);

        // create and initialize analytics sender
        analyticsSender = new SlotMachineAnalyticsSender(this, saveLoadHandler);
    }

    public void SlotMachineOpen()
    {
        // if player tries to enter slotmachine menu take care of analytics
        OnOpenedAnalyticsEvent();

        // get current amount of coins
        cashCount = customisationPlayer.GetCurrentCoins();
    }

    void OnOpenedAnalyticsEvent()
    {
        // get attempts left we can show (if we have not got the new value from unity this frame,
        // because of how startup sequence works we must do this explicitly, or we can alter the
        // order of events in startup procedure)
        saveLoadHandler.attemptsLeft = slotMachine.AttemptsLeft;
        
        // increase opened count value
        saveLoadHandler.OpenedCount++;

        // check how long ago was last time we opened slot machine
        TimeSpan ts = DateTime.UtcNow - saveLoadHandler.LastTimeOpened;

        // send individual analytics event (we send min and accumulate the rest in one later event)
        analyticsSender.SendOpenAnalyticsEvent();

        // if this is not the first time we open
        if (saveLoadHandler.OpenedCount > 1)
        {
            // update min and max values
            double hours = ts.TotalHours;
            if (saveLoadHandler.MinHoursBetweenOpen > hours)
            {
                saveLoadHandler.MinHoursBetweenOpen = hours;
            }
            if (saveLoadHandler.MaxHoursBetweenOpen < hours)
            {
                saveLoadHandler.MaxHoursBetweenOpen = hours;
            }

            // if user didnt have minimum multiplier when entering
            if (saveLoadHandler.RewardMultiplier > slotButton.RealMultiplierStartValue)
            {
                // update value for open count
                saveLoadHandler.OpenedCountInARowWithMultiplier++;

                // update min and max values
                if (saveLoadHandler.OpenedCountInARowWithMultiplier > 1)
                {
                    // update min and max values
                    if (saveLoadHandler.MinHoursBetweenOpenWithMultiplier > hours)
                    {
                        saveLoadHandler.MinHoursBetweenOpenWithMultiplier = hours;
                    }
                    if (saveLoadHandler.MaxHoursBetweenOpenWithMultiplier < hours)
                    {
                        saveLoadHandler.MaxHoursBetweenOpenWithMultiplier = hours;
                    }
                    // update accumulation time value for open count
                    saveLoadHandler.AccumulatedTimeOpenWithMultiplier = saveLoadHandler.AccumulatedTimeOpenWithMultiplier.Add(ts);
                }
            }
            else // otherwise reset value
            {
                saveLoadHandler.OpenedCountInARowWithMultiplier = 0;
            }

            // send average data event
            analyticsSender.SendOpenAverageDataAnalyticsEvent();
        }
    }
    
    /// <summary>
    /// LastTimeOpened is set after the close event is sent, so the event still sees the previous
    /// open time.
    /// </summary>
    public void SlotMachineClose()
    {
        // reset consecutive counter
        ConsecutiveUses = 0;

        // get attempts left explicitly
        saveLoadHandler.attemptsLeft = slotMachine.AttemptsLeft;

        // send analytics data for closing app
        analyticsSender.SendClosedAnalyticsEvent();
        // store the time of closing
        saveLoadHandler.LastTimeOpened = DateTime.UtcNow;
    }

    public void HandlePulled()
    {
        fsm.SendEvent("HandlePulled");
    }

    public void AddAttempt()
    {
        // determine if we have bought coins through iap
        // note that this has to happen before purchase event
        bool bought = cashCount < customisationPlayer.GetCurrentCoins();

        // attempt purchase
        bool success = customisationPlayer.AttemptPurchase(AttemptPrice, true, false);

        // if we had enough coins
        if (success)
        {   
            // add attempt without 'use'
            slotMachine.GiveAttempt();

            // save as value now available from getter/setter
            saveLoadHandler.attemptsLeft = slotMachine.AttemptsLeft;

            // add the price purchased
            saveLoadHandler.TotalSlotCashSpent += AttemptPrice;

            // send analytics event for attempt added
            analyticsSender.SendAttemptAddedEvent(bought);
            // and send analytics event for update
            analyticsSender.SendSlotUserUpdateEvent();
            
            // update toggle state
            fsm.SendEvent("AttemptPurchaseSucceeded");
        }
        else // otherwise
        {
            // update toggle state
            fsm.SendEvent("AttemptPurchaseFailed");

            // show popup window
            FrontendCoinFailurePanel.Display();
        }
    }

    public void OnHandleFailed()
    {
        // Ignored during a spin so the state machine is not told of failure while reels are still
        // moving.
        if(!isAnimating)
            fsm.SendEvent("OnHandleFailed");
    }

    public void UseMachine()
    {
        // only use machine if possible (and we arent animating)
        if (slotMachine.CanBeUsed && !isAnimating)
        {
            // save player result
            slotMachine.GetResult();

            // get attempts left explicitly
            saveLoadHandler.attemptsLeft = slotMachine.AttemptsLeft;

            // also update used value
            saveLoadHandler.TotalAmountSlotMachineUsed++;
            
            // start spin animation
            StartCoroutine(AnimateReels());

            // increment consecutive counter used
            ConsecutiveUses++;

            // mark free attempt as used
            saveLoadHandler.HasUsedFreeAttempt = true;
        }

        // check whether we have any more attempts now
        if (!slotMachine.CanBeUsed)
        {
            // update state (in state machine) to reflect this
            fsm.SendEvent("NoAttemptsLeft");
        }
    }

    IEnumerator AnimateReels()
    {
        fsm.SendEvent("SpinStarted");
        // Set after SpinStarted, so CanBeUsed stays true until the event handlers return.
        isAnimating = true;

        // ordered spin
        frontendReelA.StartSpinning(slotMachine.reelA_position - 60, // start pos
                                    slotMachine.reelA_position, // end pos
                                    slotMachine.reelDefinition_A); // reel def

        frontendReelB.StartSpinning(slotMachine.reelB_position - 70, 
                                    slotMachine.reelB_position, 
                                    slotMachine.reelDefinition_B);
        
        frontendReelC.StartSpinning(slotMachine.reelC_position - 80, 
                                    slotMachine.reelC_position, 
                                    slotMachine.reelDefinition_C);

        // The reels are awaited in order, but all three spin at once, so the total time is about
        // the longest spin.
        yield return StartCoroutine(frontendReelA.WaitForSpinToEnd());
        yield return StartCoroutine(frontendReelB.WaitForSpinToEnd());
        yield return StartCoroutine(frontendReelC.WaitForSpinToEnd());

        fsm.SendEvent("SpinEnded");

        // simulate delay before machine is usable again after spin (but is still displaying results)
        yield return new WaitForSeconds(delayBeforeUsableAgain);

        // Cleared only after the pause, so a pull during the shown result plays the blocked
        // animation.
        isAnimating = false;
    }

    public void GiveReward()
    {
        // check result
        SlotWinSet winSet = slotMachine.LastWinSet;

        // setup a winamount and multiplier
        int winAmount = (int)(winSet.winAmount * saveLoadHandler.RewardMultiplier);

        // setup for analytics event
        int goldEarned;
        int cashEarned;

        // store and reward result when applying effect
        switch (winSet.currencyType)
        {
            case CurrencyType.Gold:
                
                goldEarned = winAmount;
                cashEarned = 0;

                customisationPlayer.AddGoldEarned(winAmount);

                // store total amount earned
                saveLoadHandler.TotalSlotGoldEarned += goldEarned;

                break;

            case CurrencyType.Cash:

                goldEarned = 0;
                cashEarned = winAmount;

                customisationPlayer.AddCoinEarned(winAmount);

                // store total amount earned
                saveLoadHandler.TotalSlotCashEarned += cashEarned;

                break;
            
            // Any other currency pays nothing but is still reported with zero amounts.
            default:
                goldEarned = 0;
                cashEarned = 0;
                break;
        }
        
        // send analytics event for reels and this last used event
        analyticsSender.SendUsedEvent(winSet.reelA, winSet.reelB, winSet.reelC, goldEarned, cashEarned);
        // and send analytics event for update
        analyticsSender.SendSlotUserUpdateEvent();

        // also store cash counter for use next time before purchase
        cashCount = customisationPlayer.GetCurrentCoins();
    }
}
