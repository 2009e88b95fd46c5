/*
 * A flag that turns on and off on a timer: SetFlagWindow schedules SetFlag at the window start and
 * UnsetFlag at its stop, each raising its event, and IsSet reports the current state.
 */
using UnityEngine;
using System;

public class CombatDelayedReactionFlag : MonoBehaviour
{
    private bool m_DelayReaction = false;

    public bool IsSet
    {
        get { return m_DelayReaction; }
    }

    public System.Action FlagSet;
    public System.Action FlagUnset;

    public void SetFlagWindow(TimeWindow window)
    {
        // A window whose stop does not come after its start schedules nothing. Start 0.2 and stop
        // 0.5 hold the flag on from 0.2 s to 0.5 s after the call.
        if(window.StopTime > window.StartTime)
        {
            // Invoke finds methods by their name strings, so renaming SetFlag or UnsetFlag would
            // silently stop the schedule.
            Invoke("SetFlag", window.StartTime);
            Invoke("UnsetFlag", window.StopTime);
        }
    }

    public void SetFlag()
    {
        m_DelayReaction = true;

        if(FlagSet != null)
        {
            FlagSet();
        }
    }

    public void UnsetFlag()
    {
        m_DelayReaction = false;

        if(FlagUnset != null)
        {
            FlagUnset();
        }
    }
}
