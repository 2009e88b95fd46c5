/*
 * Bundles one game mode's stamina count and its regenerator, both built from that mode's
 * parameters. The regenerator is given the same StaminaSaveData instance, so points it regenerates
 * raise the count that the read-only properties here report. The constructor creates the save data
 * first because the regenerator needs it, and sets IsEnabled last.
 */
using System;

public class GameModeStaminaContainer
{
    public StaminaSaveData StaminaSaveData;
    public StaminaRegenerator StaminaRegenerator;

    public GameModeStaminaContainer(Mode gameMode, StaminaParameters parameters)
    {
        this.StaminaSaveData = new StaminaSaveData(parameters.MaxStamina, gameMode);
        this.StaminaRegenerator = new StaminaRegenerator(this.StaminaSaveData, parameters.SecondsBetweenRegen, gameMode);
        this.UpdateWithAbTestValues(gameMode);
    }

    /// <summary>
    /// Arcade takes IsEnabled from the A/B test flag, inverted. When that flag has no value,
    /// IsEnabled keeps its default of false. Every other mode is enabled.
    /// </summary>
    private void UpdateWithAbTestValues(Mode gameMode)
    {
        if (gameMode == Mode.Arcade)
        {
            if (SwrveAnalyticsProvider.AbTestContainer.IsArcadeStaminaDisabled.HasValue)
            {
                this.IsEnabled = !SwrveAnalyticsProvider.AbTestContainer.IsArcadeStaminaDisabled.Value;
            }
        }
        else
        {
            this.IsEnabled = true;
        }
    }

    public int CurrentStamina
    {
        get { return StaminaSaveData.CurrentStaminaLeft; }
    }

    public bool HasStaminaLeft
    {
        get { return StaminaSaveData.HasStaminaLeft; }
    }

    public TimeSpan TimeRemaining
    {
        get { return StaminaRegenerator.TimeRemaining; }
    }

    public int MaxStamina
    {
        get { return StaminaSaveData.GetMaxStamina(); }
    }

    public bool IsEnabled { get; private set; }
}
