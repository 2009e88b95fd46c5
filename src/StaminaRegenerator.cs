/*
 * Regenerates one mode's stamina over wall-clock time. It keeps a UTC regen start time persisted
 * in PlayerPrefs, and on each Update while regenerating it turns the seconds elapsed since that
 * start into whole stamina points added to the shared StaminaSaveData. The leftover part of an
 * interval is carried by moving the start time forward, so progress survives app restarts. Pause
 * and Unpause freeze and resume the clock, and story mode schedules a local notification for when
 * the pool should be full. Story and arcade use separate PlayerPrefs keys.
 */
using System;
using System.Globalization;
using UnityEngine;

public class StaminaRegenerator
{
    private const string StoryRegenStartTimeKey = "player.stamina.regenstarttime";

    private const string ArcadeRegenStartTimeKey = "player.arcade.stamina.regenstarttime";

    public Mode forGameMode;

    StaminaSaveData StaminaSaveData;

    TimeSpan TimeBetweenRegen;

    /// <summary>
    /// Null means no regen is pending, and TimeRemaining then reports zero.
    /// </summary>
    DateTime? RegenStartTime;

    /// <summary>
    /// Interval in seconds, fixed at construction after the A/B override. CheckRegenTime divides by
    /// this value.
    /// </summary>
    private double timeBetweenRegen = 0;

    /// <summary>
    /// Seconds into the current interval, captured by Pause and replayed by Unpause.
    /// </summary>
    private double secondsAlreadyPassed = 0;

    private bool isRegenerating = true;

    public UIPanel staminaFailPanel;

    /// <summary>
    /// For story mode, the A/B regen time replaces secondsBetweenRegen when it is present, before
    /// the TimeSpan is built. The saved start time is loaded last because forGameMode must already
    /// be set to pick the PlayerPrefs key.
    /// </summary>
    public StaminaRegenerator(StaminaSaveData staminaSaveData, int secondsBetweenRegen, Mode forMode)
    {
        StaminaSaveData = staminaSaveData;
        this.forGameMode = forMode;
        timeBetweenRegen = secondsBetweenRegen;
        UpdateABTestItem(ref this.timeBetweenRegen);
        TimeBetweenRegen = TimeSpan.FromSeconds(this.timeBetweenRegen);
        LoadRegenStartTime();
    }

    public TimeSpan TimeRemaining
    {
        get
        {
            if (!RegenStartTime.HasValue)
            {
                return TimeSpan.Zero;
            }

            // A full pool has nothing pending, whatever the stored start time.
            if (SingletonBehaviour<StaminaBridge>.Instance.IsStaminaFullForMode(this.forGameMode))
            {
                return TimeSpan.Zero;
            }

            // Calculate the time based on UTC time and when regen started.
            TimeSpan timeRemaining = (RegenStartTime.Value + TimeBetweenRegen) - DateTime.UtcNow;

            // Clamps to zero once the interval has passed but CheckRegenTime has not yet credited
            // it.
            if (timeRemaining.TotalSeconds < 0)
            {
                timeRemaining = TimeSpan.Zero;
            }

            return timeRemaining;
        }
    }

    /// <summary>
    /// A missing key starts the clock now and saves it. A value that cannot be parsed restarts the
    /// clock only if the pool is below its maximum; at full, it clears the start time.
    /// </summary>
    void LoadRegenStartTime()
    {
        string regenSaveKey = this.forGameMode == Mode.Story ?
            StoryRegenStartTimeKey :
            ArcadeRegenStartTimeKey;

        string startTimeString = PlayerPrefs.GetString(regenSaveKey, null);
        if (string.IsNullOrEmpty(startTimeString))
        {
            SetRegenStartTime(DateTime.UtcNow);
        }
        else
        {
            try
            {
                // Parsed with the invariant culture to match how SetRegenStartTime writes the
                // value.
                RegenStartTime = DateTime.Parse(startTimeString, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                if (SingletonBehaviour<StaminaBridge>.Instance.GetCurrentStamina(this.forGameMode) != SingletonBehaviour<StaminaBridge>.Instance.GetMaxStamina(this.forGameMode))
                {
                    SetRegenStartTime(DateTime.UtcNow);
                }
                else
                {
                    RegenStartTime = null;
                }
            }
        }
    }

    /// <summary>
    /// Marks regeneration active and persists the start time immediately, so a restart resumes from
    /// this moment.
    /// </summary>
    void SetRegenStartTime(DateTime regenStartTime)
    {
        isRegenerating = true;
        RegenStartTime = regenStartTime;

        string regenSaveKey = this.forGameMode == Mode.Story ?
            StoryRegenStartTimeKey :
            ArcadeRegenStartTimeKey;

        PlayerPrefs.SetString(regenSaveKey, RegenStartTime.Value.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    public void Update()
    {
        if (isRegenerating)
        {
            CheckRegenTime();
        }
    }

    /// <summary>
    /// Story mode re-reads the A/B regen time and, when it is non-negative, updates the interval
    /// used by TimeRemaining and by notifications. An already running clock is left alone, so
    /// charging stamina mid-interval does not reset progress toward the next point.
    /// </summary>
    public void RequestStaminaRegen()
    {
        double time = -1;
        if (UpdateABTestItem(ref time) && time >= 0)
        {
            TimeBetweenRegen = TimeSpan.FromSeconds(time);
        }
        if (!isRegenerating)
        {
            SetRegenStartTime(DateTime.UtcNow);
        }
        SetNotification();
    }

    /// <summary>
    /// Arcade never schedules notifications. For story, any previous notification is replaced by
    /// one that fires after (max - current) intervals; for example, max 5, current 2 and 10 s per
    /// point gives 30 s.
    /// </summary>
    private void SetNotification()
    {
        if (this.forGameMode == Mode.Arcade)
        {
            return;
        }

        if (SingletonBehaviour<StaminaBridge>.Instance != null &&
            SingletonBehaviour<FrontendLocalNotificationManager>.Instance != null &&
            SingletonBehaviour<StaminaBridge>.Instance.GetCurrentStamina(this.forGameMode) < SingletonBehaviour<StaminaBridge>.Instance.GetMaxStamina(this.forGameMode))
        {
            string notificationName = this.forGameMode == Mode.Story ?
                "stamina" :
                "arcadeStamina";

            SingletonBehaviour<FrontendLocalNotificationManager>.Instance.ClearNotification(notificationName);
            SingletonBehaviour<FrontendLocalNotificationManager>.Instance.CreateNotification(
                notificationName, 
                (float)((SingletonBehaviour<StaminaBridge>.Instance.GetMaxStamina(this.forGameMode) - SingletonBehaviour<StaminaBridge>.Instance.GetCurrentStamina(this.forGameMode)) * TimeBetweenRegen.TotalSeconds));
        }
    }

    public void Pause()
    {
        this.isRegenerating = false;
        // Records how far into the interval the clock was, for example 4 s into a 10 s interval.
        // With no start time it records 0.
        this.secondsAlreadyPassed = (RegenStartTime != null) ? (DateTime.UtcNow - RegenStartTime.Value).TotalSeconds : 0.0;

        if (this.forGameMode != Mode.Arcade)
        {
            string notificationName = this.forGameMode == Mode.Story ?
                "stamina" :
                "arcadeStamina";

            SingletonBehaviour<FrontendLocalNotificationManager>.Instance.ClearNotification(notificationName);
        }
    }

    public void Unpause()
    {
        this.isRegenerating = true;

        // Backdating the start by the recorded seconds resumes mid-interval. With 4 s recorded,
        // the next point arrives 6 s after Unpause, however long the pause lasted.
        DateTime timeToStart = DateTime.UtcNow - TimeSpan.FromSeconds(this.secondsAlreadyPassed);
        this.SetRegenStartTime(timeToStart);

        if (this.forGameMode != Mode.Arcade)
        {
            string notificationName = this.forGameMode == Mode.Story ?
                "stamina" :
                "arcadeStamina";

            SingletonBehaviour<FrontendLocalNotificationManager>.Instance.CreateNotification(
                notificationName,
                (float)((SingletonBehaviour<StaminaBridge>.Instance.GetMaxStamina(this.forGameMode) - SingletonBehaviour<StaminaBridge>.Instance.GetCurrentStamina(this.forGameMode)) * TimeBetweenRegen.TotalSeconds));
        }
    }

    /// <summary>
    /// Halts ticking and moves the start time one interval earlier. A null start time stays null.
    /// </summary>
    public void Stop()
    {
        isRegenerating = false;
        RegenStartTime = RegenStartTime - TimeBetweenRegen;
    }

    void CheckRegenTime()
    {
        // Worked example with a 10 s interval: 25 s elapsed gives newStamina = 2 and a remainder
        // of 5 s.
        double timeSinceRegenStart = RegenStartTime.HasValue ?
            (DateTime.UtcNow - RegenStartTime.Value).TotalSeconds :
            0.0d;

        int newStamina = (int)(timeSinceRegenStart / this.timeBetweenRegen);
        double timeSinceLastCompleteRegen = timeSinceRegenStart - (newStamina * this.timeBetweenRegen);

        // Nothing happens until at least one whole interval has elapsed.
        if (newStamina > 0)
        {
            StaminaSaveData.IncreaseStaminaBy(newStamina);

            string notificationName = this.forGameMode == Mode.Story ?
                "stamina" :
                "arcadeStamina";

            SingletonBehaviour<FrontendLocalNotificationManager>.Instance.ClearNotification(notificationName);
            
            if (this.staminaFailPanel != null)
            {
                NGUITools.SetActive(this.staminaFailPanel.gameObject, false);
            }

            // At the maximum, the clock stops. Otherwise the start moves to now minus the
            // remainder, so in the example above the next point comes 5 s later.
            if (SingletonBehaviour<StaminaBridge>.Instance.GetCurrentStamina(this.forGameMode) == SingletonBehaviour<StaminaBridge>.Instance.GetMaxStamina(this.forGameMode))
            {
                isRegenerating = false;
            }
            else
            {
                TimeSpan adjustRemainder = TimeSpan.FromSeconds(timeSinceLastCompleteRegen);
                SetRegenStartTime(DateTime.UtcNow - adjustRemainder);
                isRegenerating = true;
            }
        }
    }

    /// <summary>
    /// Only story mode has an override. Otherwise result is left untouched and false is returned,
    /// so RequestStaminaRegen seeds it with -1 and checks both the return value and the sign.
    /// </summary>
    private bool UpdateABTestItem(ref double result)
    {
        if (this.forGameMode == Mode.Story)
        {
            if (SwrveAnalyticsProvider.AbTestContainer.StaminaRegenTime.HasValue)
            {
                result = SwrveAnalyticsProvider.AbTestContainer.StaminaRegenTime.Value;
                return true;
            }
        }
        return false;
    }
}
