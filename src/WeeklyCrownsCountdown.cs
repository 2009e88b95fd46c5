/*
 * Shows the time until FriendTrackerProxy's next reset as separate day, hour, minute and second
 * labels. OnEnable starts UpdateLabels immediately and then repeats it every second; OnDisable
 * stops it. Any label left unassigned is skipped.
 */
using System;
using UnityEngine;

public class WeeklyCrownsCountdown : MonoBehaviour
{
    public UILabel daysLabel;
    public UILabel hoursLabel;
    public UILabel minutesLabel;
    public UILabel secondsLabel;

    private void OnEnable()
    {
        this.InvokeRepeating("UpdateLabels", 0, 1);
    }

    void UpdateLabels()
    {
        TimeSpan ts = SingletonBehaviour<FriendTrackerProxy>.Instance.GetTimeUntilNextReset();

        if (daysLabel != null)
        {
            // Uses TimeSpan components, not totals, so 1 day 3 h 5 min 9 s shows "1", "3", "5",
            // "9", with hours in 0 to 23.
            daysLabel.text = ts.Days.ToString();
            // Tells NGUI the label needs redrawing.
            daysLabel.MarkAsChanged();
        }
        if (hoursLabel != null)
        {
            hoursLabel.text = ts.Hours.ToString();
            hoursLabel.MarkAsChanged();
        }
        if (minutesLabel != null)
        {
            minutesLabel.text = ts.Minutes.ToString();
            minutesLabel.MarkAsChanged();
        }
        if (secondsLabel != null)
        {
            secondsLabel.text = ts.Seconds.ToString();
            secondsLabel.MarkAsChanged();
        }
    }

    private void OnDisable()
    {
        // Cancels every Invoke pending on this behaviour, not just UpdateLabels.
        this.CancelInvoke();
    }
}
