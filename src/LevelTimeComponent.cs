/*
 * Wraps a TimeCounter as the level clock: after Init, activeTimer points at the single floorTimer,
 * and every member forwards to it. Init or ResetTimer must run before the other members; only
 * Update and the PauseTimeinLevel getter allow a null timer. StartTimer resets the counter, sets
 * an expiry time in its int overload, and copies the player's invincibility into TimeDisabled,
 * which stops Update from advancing time.
 */
using UnityEngine;
using System;

public class LevelTimeComponent
{
    private TimeCounter activeTimer;
    private TimeCounter floorTimer = new TimeCounter();

    public TimeCounter ActiveTimer { get { return activeTimer; } }

    public bool TimeDisabled { get; private set; }

    public bool PauseTimeinLevel
    {
        get { return (activeTimer == null) ? false : activeTimer.IsPaused; }
        set
        {
            if (value) activeTimer.Pause();
            else activeTimer.Unpause();
        }
    }

    public int TimeRemaining
    {
        get 
        { 
            // Truncated to whole seconds and clamped at zero: -2.5 remaining reads as 0 and 4.9 as
            // 4.
            return Mathf.Max((int)activeTimer.GetTimeRemaining(), 0);
        }
    }

    public int ElapsedTime
    {
        get 
        {
            return Mathf.Max((int)activeTimer.GetElapsedTime(), 0);
        }
    }

    public float ElapsedFloatTime
    {
        get
        {
            return Mathf.Max(activeTimer.GetElapsedTime(), 0.0f);
        }
    }

    public void Init()
    {
        activeTimer = floorTimer;
    }

    public void Update(float deltaTime)
    {
        if (activeTimer == null || TimeDisabled)
            return;

        activeTimer.Update(deltaTime);
    }

    /// <summary>
    /// Extends the expiry by extraTime; the index-based policy's ApplyRevive calls this.
    /// </summary>
    public void TimeUp(float extraTime)
    {
        activeTimer.AddExpiryTime(extraTime);
    }

    public void ResetTimer()
    {
        // The counter is reset in place, so the time-up delegates registered on it (LevelManager's
        // from Start) still fire on the next floor. It is left paused, as a new counter starts.
        floorTimer.Reset();
        floorTimer.Pause();
        Init();
    }

    public void StartTimer(int initialTime)
    {
        activeTimer.Reset();
        activeTimer.SetExpiryTime(initialTime);
        // When the player is invincible, Update stops advancing the clock.
        TimeDisabled = CustomisationPlayer.GetPersistentInstance().IsPlayerInvincible();
    }

    public void StartTimer()
    {
        activeTimer.Reset();
        TimeDisabled = CustomisationPlayer.GetPersistentInstance().IsPlayerInvincible();
    }

    public void RegisterTimeUpDel(Action del)
    {
        activeTimer.RegisterTimeUpDel(del);
    }

    public void UnregisterTimeUpDel(Action del)
    {
        activeTimer.UnregisterTimeUpDel(del);
    }
}
