/*
 * Loads the slot machine's saved state when the object wakes, resolves each tuning value
 * (free-attempt interval, attempts per grant, multiplier start, max and step) from an A/B test
 * override or the inspector default, and grants free attempts when the time handler says one is
 * due. A grant adds attempts, replaces the pending local notification and either raises the reward
 * multiplier or resets it to its start value. The save handler built here is the one other slot
 * components in this document take through saveLoadHandler, and it is written back on pause and on
 * disable.
 */
using UnityEngine;
using System;

public class FrontendSlotButton : MonoBehaviour 
{
    #region parameters
    
    /// <summary>
    /// Inspector defaults; each is replaced in Awake when the matching A/B test modifier has a
    /// value.
    /// </summary>
    public int hoursBetweenFreeAttempts = 24;
    public int freeAttemptsGiven = 5;
    public float rewardMultiplierStartValue = 1.0f;
    public float rewardMultiplierMaxValue = 2.0f;
    public float rewardMultiplierIncreaseValue = 0.2f;

    #endregion
    #region properites
    
    public int Attempts
    {
        get { return saveLoadHandler.attemptsLeft; }
    }

    /// <summary>
    /// Single shared save state; FrontendSlotMachine and FrontendSlotWinSet read this instance
    /// instead of making their own.
    /// </summary>
    public SlotMachineSaveLoadHandler saveLoadHandler { get; private set; }

    public float RealMultiplierStartValue { get; private set; }
    public float RealMultiplierMaxValue { get; private set; }
    public float RealMultiplierIncreaseValue { get; private set; }
    
    /// <summary>
    /// FrontendSlotMachine.UseMachine sets HasUsedFreeAttempt, so this turns false after the first
    /// spin.
    /// </summary>
    public bool FreeAttemptAvailable { get { return !saveLoadHandler.HasUsedFreeAttempt; } }

    #endregion

    void Awake()
    {
        // create a handler so we can load save state data
        saveLoadHandler = new SlotMachineSaveLoadHandler();
        // Must run before the time handler is built, since it reads LastTimeFreeAttemptGiven from
        // the loaded data.
        saveLoadHandler.Load();

        int realHoursBetweenFreeAttempts = hoursBetweenFreeAttempts;
        if (SwrveAnalyticsProvider.AbTestContainer.SlotHoursBetweenFreeAttemptsModifier.HasValue)
        {
            realHoursBetweenFreeAttempts = SwrveAnalyticsProvider.AbTestContainer.SlotHoursBetweenFreeAttemptsModifier.Value;
        }

        // create a time handler, a separate entity which deals with whether we should award an attempt to player
        SlotMachineTimeHandler timeHandler = new SlotMachineTimeHandler(saveLoadHandler.LastTimeFreeAttemptGiven, DateTime.UtcNow, realHoursBetweenFreeAttempts);

        // check AB values
        RealMultiplierStartValue = rewardMultiplierStartValue;
        if (SwrveAnalyticsProvider.AbTestContainer.SlotMultiplierStartValueModifier.HasValue)
        {
            RealMultiplierStartValue = SwrveAnalyticsProvider.AbTestContainer.SlotMultiplierStartValueModifier.Value;
        }

        RealMultiplierMaxValue = rewardMultiplierMaxValue;
        if (SwrveAnalyticsProvider.AbTestContainer.SlotMultiplierMaxValueModifier.HasValue)
        {
            RealMultiplierMaxValue = SwrveAnalyticsProvider.AbTestContainer.SlotMultiplierMaxValueModifier.Value;
        }

        RealMultiplierIncreaseValue = rewardMultiplierIncreaseValue;
        if (SwrveAnalyticsProvider.AbTestContainer.SlotMultiplierIncreaseValueModifier.HasValue)
        {
            RealMultiplierIncreaseValue = SwrveAnalyticsProvider.AbTestContainer.SlotMultiplierIncreaseValueModifier.Value;
        }

        // give player an attempt (free)
        if (timeHandler.ShouldGiveFreeAttempt())
        {
            if (timeHandler.ShouldMarkFreeAttemptAsUnused())
            {
                // Clearing the flag here sends the check below to the else branch, so the
                // multiplier resets to its start value.
                saveLoadHandler.HasUsedFreeAttempt = false;
            }
            // Restarts the interval from now, so the next grant is measured from this one.
            saveLoadHandler.LastTimeFreeAttemptGiven = DateTime.UtcNow;

            int realFreeAttempsGiven = freeAttemptsGiven;
            if (SwrveAnalyticsProvider.AbTestContainer.SlotFreeAttemptsAwardedModifier.HasValue)
            {
                realFreeAttempsGiven = SwrveAnalyticsProvider.AbTestContainer.SlotFreeAttemptsAwardedModifier.Value;
            }

            // give amount of free attempts
            saveLoadHandler.attemptsLeft += realFreeAttempsGiven;
            // Running total of granted attempts; the check below needs it above 1, so the first
            // grant never raises the multiplier.
            saveLoadHandler.FreeAttemptsGiven += realFreeAttempsGiven;
            
            // Clear and add new notification
            SingletonBehaviour<FrontendLocalNotificationManager>.Instance.ClearNotification("slotMachineFreeAttempt");

            // Delay is the inspector hour count in seconds, e.g. 24 hours gives 86400.
            SingletonBehaviour<FrontendLocalNotificationManager>.Instance.CreateNotification("slotMachineFreeAttempt", (float)TimeSpan.FromHours(hoursBetweenFreeAttempts).TotalSeconds);

            // if player has not used free attempt didnt give multiplier increase
            if (saveLoadHandler.HasUsedFreeAttempt && saveLoadHandler.FreeAttemptsGiven > 1)
            {
                // increase reward multiplier but clamp it
                float value = saveLoadHandler.RewardMultiplier;
                // Example with start 1.0, max 2.0, step 0.2: 1.8 becomes 2.0, and 2.0 would become
                // 2.2 but is clamped back to 2.0.
                value += RealMultiplierIncreaseValue;
                value = Mathf.Clamp(value, RealMultiplierStartValue, RealMultiplierMaxValue);
                saveLoadHandler.RewardMultiplier = value;

                // mark it as not used
                saveLoadHandler.HasUsedFreeAttempt = false;
            }
            else // set to min
            {
                // Reached when the last free attempt went unused or this is the first grant.
                saveLoadHandler.RewardMultiplier = RealMultiplierStartValue;
            }
        }
    }

    void OnApplicationPause()
    {
        // Persists on pause as well, since the app may be ended without OnDisable running.
        saveLoadHandler.Save();
    }

    void OnDisable()
    {
        saveLoadHandler.Save();
    }
}
