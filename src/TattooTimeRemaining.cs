using System;
using UnityEngine;
using System.Text;

/// <summary>
/// Counts down to an upgrade's expiry on a UILabel once per second. SetOwningUpgrade restarts the
/// repeating UpdateTimerString call, which writes hours:minutes:seconds and turns the effect colour
/// red in the last ten seconds. Once the expiry has passed, it sends TimerBecameZero to the
/// optional FSM instead.
/// </summary>
public class TattooTimeRemaining : MonoBehaviour {
    private TimeBasedUpgrade owningUpgrade;
    private UILabel label;
    private string timerString;
    private StringBuilder builder = new StringBuilder();

    public string TimerString {
        get { return timerString; }
    }

    public int TimerSeconds {
        get {
            if (owningUpgrade == null) return 0;
            // Truncates toward zero and goes negative once the upgrade has expired.
            return (int)(owningUpgrade.expireTime - DateTime.UtcNow).TotalSeconds;
        }
    }

    public PlayMakerFSM fsm;

    void Awake() {
        label = GetComponent<UILabel>();
    }


    public void SetOwningUpgrade(TimeBasedUpgrade upgrade) {
        owningUpgrade = upgrade;
        // Cancelling first keeps repeated calls from stacking several one-second timers; a null
        // upgrade just stops the timer.
        CancelInvoke("UpdateTimerString");
        if (owningUpgrade != null) {
            InvokeRepeating("UpdateTimerString", 0f, 1f);
        }
    }

    private void UpdateTimerString() {
        if (owningUpgrade != null) {
            TimeSpan remainingTime = owningUpgrade.expireTime - DateTime.UtcNow;
            if (remainingTime.TotalMilliseconds >= 0) {
                // Hours are total hours, so 1 day 3 h 5 min 9 s shows 27:05:09.
                timerString = string.Format("{0:00}:{1:00}:{2:00}", (int)remainingTime.TotalHours, remainingTime.Minutes, remainingTime.Seconds);
                if (label != null) {
                    label.text = timerString;
                    if (remainingTime.TotalSeconds <= 10) {
                        label.effectColor = Color.red;
                    }
                    else {
                        label.effectColor = new Color(0f, 0.745f, 1f, 1f);
                    }
                    label.MarkAsChanged();
                }
            }
            else {
                if (fsm != null) {
                    fsm.Fsm.Event("TimerBecameZero");
                }
            }
        }
        else {
            timerString = String.Empty;
        }
    }
}
