/*
 * Holds one mode's current stamina, clamped between 0 and the maximum. The count is saved to a
 * mode-specific PlayerPrefs int after every change, and Changed is raised with the new value and
 * the mode whenever the count actually changes.
 */
using System;
using UnityEngine;

public class StaminaSaveData
{
    private const string StoryStaminaSaveKey = "player.stamina.current";

    private const string ArcadeStaminaSaveKey = "player.arcade.stamina.current";

    public Mode forGameMode;

    public Action<int, Mode> Changed;

    private int currentStaminaLeft;

    private int MaxStamina = 5;

    public StaminaSaveData(int maxStamina, Mode forMode)
    {
        MaxStamina = maxStamina;
        forGameMode = forMode;
        LoadData();
    }

    public int CurrentStaminaLeft
    {
        get
        {
            return currentStaminaLeft;
        }
        // Changed fires only when the value differs, so clamped no-op changes at 0 or at the
        // maximum raise nothing.
        private set
        {
            int oldValue = currentStaminaLeft;
            currentStaminaLeft = value;
            if (value != oldValue && Changed != null)
            {
                Changed(value, this.forGameMode);
            }
        }
    }

    public bool HasStaminaLeft { get { return CurrentStaminaLeft > 0; } }

    public int GetMaxStamina()
    {
        return MaxStamina;
    }

    public void ReduceStaminaBy(int amount)
    {
        // Clamps at 0; for example, 1 - 2 leaves 0.
        CurrentStaminaLeft = Mathf.Max(CurrentStaminaLeft - amount, 0);
        SaveData();
    }

    public void IncreaseStaminaBy(int amount)
    {
        // Caps at MaxStamina; for example, 4 + 3 with a maximum of 5 leaves 5.
        CurrentStaminaLeft = Mathf.Min(CurrentStaminaLeft + amount, MaxStamina);
        SaveData();
    }

    public void SaveData()
    {
        string SaveKey = this.forGameMode == Mode.Story ?
            StoryStaminaSaveKey :
            ArcadeStaminaSaveKey;

        PlayerPrefs.SetInt(SaveKey, CurrentStaminaLeft);
        PlayerPrefs.Save();
    }

    public void LoadData()
    {
        string SaveKey = this.forGameMode == Mode.Story ?
            StoryStaminaSaveKey :
            ArcadeStaminaSaveKey;

        // A player with no saved value starts full. When this is called from the constructor,
        // Changed has no subscribers yet.
        CurrentStaminaLeft = PlayerPrefs.GetInt(SaveKey, MaxStamina);
    }

}
