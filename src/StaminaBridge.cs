/*
 * Scene-wide entry point for stamina. Awake builds one container each for story and arcade,
 * forwards their change events through StaminaChanged, and hooks LevelManager events so that a
 * level start charges stamina and a level exit resumes regeneration. The properties without a Mode
 * read whichever container matches LevelManager's current mode, while the Mode-taking methods pick
 * a container explicitly. Awake must run before any property here is read, because the containers
 * do not exist until then. Update or DoUpdate ticks both regenerators each frame, whatever the
 * current mode.
 */
using System;
using UnityEngine;

[AddComponentMenu("Frontend/Stamina/Bridge")]
public class StaminaBridge : SingletonBehaviour<StaminaBridge>
{
    [EditInlineNew]
    public StaminaParameters Parameters;

    [EditInlineNew]
    public StaminaParameters ArcadeParameters;

    private GameModeStaminaContainer storyStaminaContainer;
    private GameModeStaminaContainer arcadeStaminaContainer;

    /// <summary>
    /// Stamina charged at level start, for a normal level and for an Endless level.
    /// </summary>
    public int NormalStaminaReduction = 1;
    public int EndlessStaminaReduction = 2;

    public Action<int, Mode> StaminaChanged;

    /// <summary>
    /// One-shot discount that is subtracted from the next level-start charge and then reset to 0.
    /// </summary>
    private int StaminaDiscount;

    /// <summary>
    /// True from the start of an Endless level until the next level exit. Update and DoUpdate use
    /// it to hold regeneration.
    /// </summary>
    private bool ShouldPauseStaminaRegen;

    /// <summary>
    /// Story maps to the story container. Any other mode, not only Arcade, maps to the arcade
    /// container.
    /// </summary>
    private GameModeStaminaContainer GetCurrentModeStaminaContainer()
    {
        return SingletonBehaviour<LevelManager>.Instance.CurrentGameMode == Mode.Story ?
            this.storyStaminaContainer :
            this.arcadeStaminaContainer;
    }

    private GameModeStaminaContainer GetStaminaContainerByMode(Mode mode)
    {
        return mode == Mode.Story ? this.storyStaminaContainer : this.arcadeStaminaContainer;
    }

    public int CurrentStamina
    {
        get { return GetCurrentModeStaminaContainer().CurrentStamina; }
    }

    public bool HasStaminaLeft
    {
        get { return GetCurrentModeStaminaContainer().HasStaminaLeft; }
    }

    public TimeSpan TimeRemaining
    {
        get { return GetCurrentModeStaminaContainer().TimeRemaining; }
    }

    public int MaxStamina
    {
        get { return GetCurrentModeStaminaContainer().MaxStamina; }
    }

    public bool IsStaminaFullForMode(Mode mode)
    {
        return this.GetStaminaContainerByMode(mode).CurrentStamina == this.GetStaminaContainerByMode(mode).MaxStamina;
    }

    /// <summary>
    /// Always true, so Endless levels charge nothing at start and the arcade stamina checks in this
    /// class always pass.
    /// </summary>
    public bool IsArcadeStaminaDisabled
    {
        get
        {
            return true;
        }
    }

    private StaminaSaveData StaminaSaveData
    {
        get { return GetCurrentModeStaminaContainer().StaminaSaveData; }
    }

    private StaminaRegenerator StaminaRegenerator
    {
        get { return GetCurrentModeStaminaContainer().StaminaRegenerator; }
    }

    public bool AtFullStamina
    {
        get { return CurrentStamina >= MaxStamina; }
    }

    /// <summary>
    /// Adds to the current mode's pool, which the save data caps at its maximum, and stops that
    /// mode's regenerator once the pool is full. It clears both the story and the arcade
    /// notifications, whichever mode was topped up.
    /// </summary>
    public void AddStamina(int amount)
    {
        StaminaSaveData.IncreaseStaminaBy(amount);
        if (CurrentStamina == MaxStamina)
        {
            StaminaRegenerator.Stop();
        }
        SingletonBehaviour<FrontendLocalNotificationManager>.Instance.ClearNotification("stamina");
        SingletonBehaviour<FrontendLocalNotificationManager>.Instance.ClearNotification("arcadeStamina");
    }

    public void ClearStamina()
    {
        // Passing Int32.MaxValue empties the pool. The save data subtracts it and clamps at 0; for
        // example, 3 - Int32.MaxValue is negative, so the count becomes 0 and is saved.
        StaminaSaveData.ReduceStaminaBy(Int32.MaxValue);
    }

    void Awake()
    {
        // Each container loads its saved count and regen start time when it is constructed, before
        // the Changed handlers below are attached, so the initial load raises no StaminaChanged.
        storyStaminaContainer = new GameModeStaminaContainer(Mode.Story, Parameters);
        arcadeStaminaContainer = new GameModeStaminaContainer(Mode.Arcade, ArcadeParameters);

        storyStaminaContainer.StaminaSaveData.Changed += OnStaminaChanged;
        arcadeStaminaContainer.StaminaSaveData.Changed += OnStaminaChanged;

        // LevelCleared has two handlers. OnLevelExit runs for clear, fail and quit alike.
        SingletonBehaviour<LevelManager>.Instance.LevelStarted += OnLevelStarted;
        SingletonBehaviour<LevelManager>.Instance.LevelCleared += OnLevelCleared;
        SingletonBehaviour<LevelManager>.Instance.LevelCleared += OnLevelExit;
        SingletonBehaviour<LevelManager>.Instance.LevelFail += OnLevelExit;
        SingletonBehaviour<LevelManager>.Instance.LevelQuit += OnLevelExit;

        ShouldPauseStaminaRegen = false;
    }

    private void UpdateWithAbTestValues()
    {
    }

    private void OnStaminaChanged(int newValue, Mode mode)
    {
        if (StaminaChanged != null)
        {
            StaminaChanged(newValue, mode);
        }
    }

    /// <summary>
    /// Arcade always pays. Story pays only once CustomisationPlayer reports
    /// HasCompletedFirstTwentyMinutes, or when LevelManager reports the latest level as a replay.
    /// </summary>
    private bool ShouldTakeStamina()
    {
        var customisationPlayer = CustomisationPlayer.GetPersistentInstance();

        if (SingletonBehaviour<LevelManager>.Instance.CurrentGameMode == Mode.Arcade)
        {
            return true;
        }

        return customisationPlayer.HasCompletedFirstTwentyMinutes ||
               SingletonBehaviour<LevelManager>.Instance.IsLatestLevelReplay();
    }

    /// <summary>
    /// Same rule as ShouldTakeStamina, except that the replay check uses the last visited level
    /// instead of the latest level.
    /// </summary>
    public bool ShouldTakeStaminaFromMap()
    {
        var customisationPlayer = CustomisationPlayer.GetPersistentInstance();

        if (SingletonBehaviour<LevelManager>.Instance.CurrentGameMode == Mode.Arcade)
        {
            return true;
        }

        return customisationPlayer.HasCompletedFirstTwentyMinutes ||
               SingletonBehaviour<LevelManager>.Instance.IsLastVisitedLevelReplay();
    }

    /// <summary>
    /// Replaces any earlier discount instead of adding to it. It stays pending until a level start
    /// that charges stamina consumes it.
    /// </summary>
    public void ApplyStaminaDiscount(int discount)
    {
        StaminaDiscount = discount;
    }

    void OnLevelWasLoaded()
    {
        UpdateWithAbTestValues();
    }

    /// <summary>
    /// Endless levels are charged even when ShouldTakeStamina says no. Worked cost: a normal level
    /// costs NormalStaminaReduction (1 by default), and a discount of 3 gives Math.Max(0, 1 - 3) =
    /// 0. An Endless level starts at EndlessStaminaReduction (2) but is then set to 0 because
    /// IsArcadeStaminaDisabled is true.
    /// </summary>
    void OnLevelStarted()
    {
        UpdateWithAbTestValues();

        if (ShouldTakeStamina() || SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
        {
            int reduction = SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless ?
                EndlessStaminaReduction :
                NormalStaminaReduction;

            if (this.StaminaDiscount > 0)
            {
                // A discount larger than the cost brings the reduction to 0, never below.
                reduction = Math.Max(0, reduction - this.StaminaDiscount);
                this.StaminaDiscount = 0;
            }

            if (this.IsArcadeStaminaDisabled && SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
            {
                reduction = 0;
            }

            // The charge goes to the current mode's pool. Regeneration is requested only when
            // something was actually taken, so a free start neither starts the regen clock nor
            // reschedules the notification.
            StaminaSaveData.ReduceStaminaBy(reduction);
            if (reduction > 0)
            {
                StaminaRegenerator.RequestStaminaRegen();
            }

            // Endless levels freeze the regen clock while they run. OnLevelExit resumes it and
            // keeps the elapsed progress.
            if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
            {
                StaminaRegenerator.Pause();
            }
        }

        // Set even when no stamina was charged, so ticking is held for every Endless level.
        if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
        {
            this.ShouldPauseStaminaRegen = true;
        }
    }

    void OnLevelCleared()
    {
    }

    /// <summary>
    /// Undoes OnLevelStarted's Endless handling. Unpause is called only if CurrentLevelType still
    /// reports Endless when the clear, fail or quit event fires.
    /// </summary>
    void OnLevelExit()
    {
        if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
        {
            StaminaRegenerator.Unpause();
        }

        this.ShouldPauseStaminaRegen = false;
    }

    /// <summary>
    /// While an Endless level is running, the regenerators are ticked only if Time.timeScale is 0.
    /// Otherwise both pools are ticked every frame, not just the current mode's.
    /// </summary>
    void Update()
    {
        if (this.ShouldPauseStaminaRegen && Time.timeScale != 0)
        {
            return;
        }

        this.GetStaminaContainerByMode(Mode.Story).StaminaRegenerator.Update();
        this.GetStaminaContainerByMode(Mode.Arcade).StaminaRegenerator.Update();
    }

    /// <summary>
    /// Same per-frame tick as Update, exposed so another component such as StaminaUpdater can drive
    /// it.
    /// </summary>
    public void DoUpdate()
    {
        if (this.ShouldPauseStaminaRegen && Time.timeScale != 0)
        {
            return;
        }

        this.GetStaminaContainerByMode(Mode.Story).StaminaRegenerator.Update();
        this.GetStaminaContainerByMode(Mode.Arcade).StaminaRegenerator.Update();
    }

    /// <summary>
    /// This should not ordinarily happen, but if it does then unsubscribe from events to prevent exceptions.
    /// </summary>
    void OnDestroy()
    {
        Debug.Log(this + " - Resetting Stamina Regen, WHY?");

        // Removes exactly the handlers that Awake added, including both LevelCleared
        // subscriptions.
        storyStaminaContainer.StaminaSaveData.Changed -= OnStaminaChanged;
        arcadeStaminaContainer.StaminaSaveData.Changed -= OnStaminaChanged;

        SingletonBehaviour<LevelManager>.Instance.LevelStarted -= OnLevelStarted;
        SingletonBehaviour<LevelManager>.Instance.LevelCleared -= OnLevelCleared;
        SingletonBehaviour<LevelManager>.Instance.LevelCleared -= OnLevelExit;
        SingletonBehaviour<LevelManager>.Instance.LevelFail -= OnLevelExit;
        SingletonBehaviour<LevelManager>.Instance.LevelQuit -= OnLevelExit;
    }

    /// <summary>
    /// Only the current mode's regenerator receives the panel, and that regenerator hides it once
    /// stamina regenerates. A null panel leaves any existing one in place.
    /// </summary>
    public void SetStaminaFailPanel(UIPanel staminaFailPanel)
    {
        if (this.StaminaRegenerator != null && staminaFailPanel != null)
        {
            this.StaminaRegenerator.staminaFailPanel = staminaFailPanel;
        }
    }

    /// <summary>
    /// Endless checks the arcade pool against the endless cost, unless arcade stamina is disabled;
    /// everything else checks the story pool.
    /// </summary>
    public bool HasEnoughStamina(bool isEndless)
    {
        if (isEndless)
        {
            if (this.IsArcadeStaminaDisabled)
            {
                return true;
            }

            return this.GetStaminaContainerByMode(Mode.Arcade).CurrentStamina >= this.EndlessStaminaReduction;
        }

        return this.GetStaminaContainerByMode(Mode.Story).CurrentStamina >= this.NormalStaminaReduction;
    }

    public int GetCurrentStamina(Mode mode)
    {
        return this.GetStaminaContainerByMode(mode).CurrentStamina;
    }

    public bool GetHasStaminaLeft(Mode mode)
    {
        GameModeStaminaContainer staminaContainer = this.GetStaminaContainerByMode(mode);

        // Arcade always reports stamina left because IsArcadeStaminaDisabled is true. Story
        // reports whether its pool's count is above zero.
        if (mode == Mode.Arcade && this.IsArcadeStaminaDisabled)
        {
            return true;
        }

        return staminaContainer.HasStaminaLeft;
    }

    public TimeSpan GetTimeRemaining(Mode mode)
    {
        GameModeStaminaContainer staminaContainer = this.GetStaminaContainerByMode(mode);

        return staminaContainer.TimeRemaining;
    }

    public int GetMaxStamina(Mode mode)
    {
        GameModeStaminaContainer staminaContainer = this.GetStaminaContainerByMode(mode);

        return staminaContainer.MaxStamina;
    }
}
