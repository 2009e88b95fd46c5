/*
 * Describes one strike reaching one victim: who attacked, the victim, the attack and strike
 * settings, a real-time stamp, and outcome flags that strike receivers and the strike process set
 * and read afterwards.
 */
using UnityEngine;

public class CombatContact :
    CombatContextInterface,
    CombatContactProvider
{
    public CombatContact(CombatAttack attack, GameObject victim, StrikeData strikeData, GameObject attacker)
    {
        Attack = attack;
        Victim = victim;
        StrikeData = strikeData;
        Attacker = attacker;
        // This is real time since startup, so it keeps advancing while the game is paused;
        // StrikeTracker compares it against the same clock.
        StrikeTime = Time.realtimeSinceStartup;
    }

    public CombatAttack Attack { get; private set; }

    public GameObject Victim { get; private set; }
    
    public GameObject Attacker;
    
    public bool Impacted = false;
    
    public bool Missed = false;
    
    public bool CausedDeath = false;
    
    public bool Evaded = false;

    public bool VictimWasNotInterrupted = false;

    public bool AbsorbedByVest = false;

    public StrikeData StrikeData { get; private set; }

    public float StrikeTime ;

    public CombatContact Contact
    {
        get { return this; }
    }
}
