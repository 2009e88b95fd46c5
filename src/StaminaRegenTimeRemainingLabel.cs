/*
 * Each frame, shows the time until the next stamina point for one chosen mode as mm:ss, or blanks
 * the label when nothing is pending or the bridge is missing.
 */
using System;
using UnityEngine;

public class StaminaRegenTimeRemainingLabel : MonoBehaviour
{
    private UILabel Label;
    public Mode forGameMode;
    private string timerString;

    private void Awake()
    {
        this.Label = base.GetComponent<UILabel>();
    }

    private void Update()
    {
        if (SingletonBehaviour<StaminaBridge>.Instance == null)
        {
            return;
        }
        TimeSpan timeRemaining = SingletonBehaviour<StaminaBridge>.Instance.GetTimeRemaining(this.forGameMode);
        double seconds = timeRemaining.TotalSeconds;

        if (seconds <= 0)
        {
            this.Label.text = string.Empty;
            seconds = 0;
        }
        else
        {
            // Fractional seconds are dropped before formatting; for example, 125.7 s becomes 125 s
            // and shows as 02:05. Only the Minutes and Seconds components are shown.
            timeRemaining = TimeSpan.FromSeconds((int)seconds);
            this.timerString = string.Format("{0:00}:{1:00}", timeRemaining.Minutes, timeRemaining.Seconds);
            this.Label.text = this.timerString;
        }
    }
}
