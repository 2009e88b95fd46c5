/*
 * Turns an attack's strikes into timeline commands and runs them each frame. Every strike becomes
 * a StrikeProcess whose impact, miss and evade callbacks route back to this component's own
 * events. A strike with no duration fires as one instant event. A longer strike gets a start event
 * that registers the process and a stop event that removes it. Update advances the timeline and
 * then each registered process by the frame delta, or by zero while paused.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CombatStrikeController : MonoBehaviour
{
    public bool Paused { get; set; }
    private NTTimeline Timeline = new NTTimeline();
    
    public void ScheduleStrikes(CombatAttack attack)
    {
        foreach (var strike in attack.AttackParameters.Strikes)
        {
            // A duration of zero or less takes the instant path; e.g. Time 0.5 with Duration 0.2
            // schedules a start at 0.5 and a stop at 0.7.
            if (strike.Duration > 0 )
            {
                ScheduleStrikeProcess(strike, attack, attack.AttackDirection);
            }
            else
            {
                ScheduleStrikeEvent(strike, attack, attack.AttackDirection);
            }
            // Called once per strike, whichever path it took.
            attack.OnStrikeScheduled();
        }
    }
    
    private void ScheduleStrikeEvent(StrikeData strike, CombatAttack attack, Facing strikeDirection)
    {
        StrikeProcess process = new StrikeProcess(strike, attack, strikeDirection);
        process.StrikeImpacted = OnStrikeImpacted;
        process.StrikeMissed = OnStrikeMissed;
        process.StrikeEvaded = OnStrikeEvaded;

        Timeline.ScheduleEvent(new NTTimelineEvent(
            strike.Time,
            new StrikeEvent(process, this)));
    }
    
    private void ScheduleStrikeProcess(StrikeData strike, CombatAttack attack, Facing strikeDirection)
    {
        StrikeProcess process = new StrikeProcess(strike, attack, strikeDirection);
        process.StrikeImpacted = OnStrikeImpacted;
        process.StrikeMissed = OnStrikeMissed;
        process.StrikeEvaded = OnStrikeEvaded;

        Timeline.ScheduleEvent(new NTTimelineEvent(
            strike.Time,
            new StartStrikeProcess(process, this)));
        Timeline.ScheduleEvent(new NTTimelineEvent(
            strike.Time + strike.Duration,
            new StopStrikeProcess(process, this)));
    }
    
    public void CancelAllStrikes()
    {
        // Drops running processes and pending events alike, so processes removed here are never
        // shut down and their miss and evade callbacks do not fire.
        m_Processes.Clear();
        Timeline.RemoveAll();
    }

    private List<CombatProcess> m_Processes = new List<CombatProcess>();
    public void AddProcess(CombatProcess inProcess)
    {
        m_Processes.Add(inProcess);
    }
    public void RemoveProcess(CombatProcess inProcess)
    {
        m_Processes.Remove(inProcess);
    }

    public Action<CombatContact> StrikeImpacted;
    public Action<CombatContact> StrikeMissed;
    public Action<CombatContact> StrikeEvaded;

    public void OnStrikeImpacted(CombatContact contact)
    {
        if (StrikeImpacted != null)
            StrikeImpacted(contact);
    }
    
    public void OnStrikeMissed(CombatContact contact)
    {
        if (StrikeMissed != null)
            StrikeMissed(contact);
    }

    public void OnStrikeEvaded(CombatContact contact)
    {
        if (StrikeEvaded != null)
            StrikeEvaded(contact);
    }

    void Update()
    {
        try
        {
            float timeStep = 0f;
            // While paused, the timeline and processes are still ticked, but with a zero step.
            if (!Paused)
            {
                timeStep = Time.deltaTime;
            }
            
            Timeline.Update(timeStep);
            foreach (var process in m_Processes)
            {
                process.Update(timeStep);
            }
        }
        catch (Exception ex)
        {
            // An exception from any command or process is recorded on an Exceptionator component
            // instead of propagating, and the remaining processes for that frame are skipped.
            var exceptionator = this.GetOrCreateComponent<Exceptionator>();
            exceptionator.AddException(ex.Message);
        }
    }
}
