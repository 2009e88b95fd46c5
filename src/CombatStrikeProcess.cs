/*
 * Holds per-strike settings and the process that applies one strike of an attack. Startup copies
 * the target selector's results for the strike's facing. Each update drops destroyed targets,
 * skips any that are filtered out, and strikes a remaining target within MaxDistance on the x
 * axis, removing it so it is struck once. A strike adds a contact through the attack, passes it to
 * the victim's StrikeReceiver components and reports it. Shutdown settles miss and evade outcomes
 * and tells the attack that the strike finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Allows for a config value
/// </summary>
[Serializable]
public class StrikeData
{
    /// <summary>
    /// Seconds after scheduling at which the strike starts on the controller's timeline; with
    /// Duration above 0, targets keep being checked every frame until Time + Duration.
    /// </summary>
    public float Time = 0.5f;
    public float Duration = 0f;
    /// <summary>
    /// Set automatically, do not set.
    /// </summary>
    [HideInInspector]
    public bool AllowMultiTarget = false;
    /// <summary>
    /// The kind of projectile target this strike is used for. If this strike is NOT for
    /// projectiles, disable it. If it is for projectiles, enable it.
    /// </summary>
    public bool ProjectileOnly = false;

    /// <summary>
    /// The amount of distance allowed to be between the attacker and the victim.
    /// If the distance is greater, it weill act as a "Miss".
    /// </summary>
    public float MaxDistance = 1.3f;

    /// <summary>
    /// A condition for attacking, from ConditionHolder.Condition_Attack_List
    /// </summary>
    [EditInlineNew(typeof(ConditionInterface<CombatContextInterface>))]
    [SerializeField]
    public UnityEngine.Object Condition = null;
}
public class StrikeProcess : CombatProcess
{
    private StrikeData strike;
    private CombatAttack attack;
    private Facing strikeDirection;
    /// <summary>
    /// Filled once in Startup; a target stays until it is struck or destroyed, so during a lasting
    /// strike a target that moves into range later can still be hit.
    /// </summary>
    private List<GameObject> ValidTargets = new List<GameObject>();
    public StrikeProcess(StrikeData inStrike, CombatAttack inAttack, Facing Direction)
    {
        strike = inStrike;
        attack = inAttack;
        strikeDirection = Direction;
    }

    public void Startup()
    {
        foreach (GameObject target in attack.TargetSelector.Targets(strikeDirection))
        {
            ValidTargets.Add(target);
        }
    }

    public void Update(float deltaTime)
    {
        UpdateUsingValidTargetsOnly();
    }

    private void UpdateUsingValidTargetsOnly()
    {
        // The index advances only when the current target is kept, because RemoveAt shifts the
        // next target into slot i.
        for (int i = 0; i < ValidTargets.Count; )
        {
            GameObject target = ValidTargets[i];
            if (target == null)
            {
                ValidTargets.RemoveAt(i);
                continue;
            }

            bool continueSearch = false;
            continueSearch |= EarlyOutForInvalidTargets(attack, target);
            continueSearch |= EarlyOutForProjectiles(strike, target);
            // The condition is checked against the attack only, so it passes or blocks every
            // target alike.
            continueSearch |= EarlyOutForConditions(strike, attack);
            if (continueSearch)
            {
                i++;
                continue;
            }

            Transform tA = attack.Attacker.transform;
            // Only horizontal separation counts; e.g. an attacker at x 2.0 and a target at x 3.0
            // give 1.0, under the default 1.3, so the target is struck.
            float distance = Mathf.Abs(tA.position.x - target.transform.position.x);
            // A MaxDistance of zero or below turns off the range check.
            if (distance < strike.MaxDistance ||
                strike.MaxDistance < float.Epsilon)
            {
                ContactStrike(attack, strike, target);
                ValidTargets.RemoveAt(i);//could fall out, but this want to not trigger continueSearch
            }
            else
            {
                i++;
            }
        }
    }
    
    private bool EarlyOutForInvalidTargets(CombatAttack inAttack, GameObject target)
    {
        bool continueSearch = false;
        // A contact with a destroyed victim blocks every new target, and a contact already on this
        // target blocks a duplicate. Any other contact also blocks unless multi-targeting is
        // allowed by the strike or by a tag on the target or on that victim.
        foreach (var contact in inAttack.Contacts)
        {
            if (contact.Victim == null)
            {
                continueSearch = true;
                continue;
            }

            if (contact.Victim == target)
            {
                continueSearch = true; // don't add duplicates of primary target
            }
            if (!strike.AllowMultiTarget &&
                !target.HasCharacterTag(CharacterTag.Fixed.MultiTarget) &&
                contact.Victim != null &&
                !contact.Victim.HasCharacterTag(CharacterTag.Fixed.MultiTarget)) // don't add any additional if
            {
                continueSearch = true; // primary target is not allowed an additional
            }
        }
        return continueSearch;
    }
    
    private bool EarlyOutForProjectiles(StrikeData inStrike, GameObject target)
    {
        bool continueSearch = false;
        if (inStrike.ProjectileOnly && !target.IsProjectile())
        {
            continueSearch = true;
        }
        return continueSearch;
    }
    
    private bool EarlyOutForConditions(StrikeData inStrike, CombatAttack inAttack)
    {
        bool continueSearch = false;
        if (inStrike.Condition != null)
        {
            var condition = inStrike.Condition as ConditionInterface<CombatContextInterface>;
            if (condition != null)
            {
                if (!condition.IsValid(inAttack))
                {
                    continueSearch = true;
                }
            }
        }
        return continueSearch;
    }

    private void ContactStrike(CombatAttack attack, StrikeData strike, GameObject victim)
    {
        CombatContact contact = null;
        // Each stage has its own try block, so a failure while adding the contact or in a receiver
        // is logged and the later stages still run.
        try
        {
            contact = attack.AddContact(victim, strike);
        }
        catch (Exception ex)
        {
            Exceptionator.StaticException("combat contact exception" + ex.Message);
        }

        try
        {
            // Receivers run before Impacted is read, so any flag they set is seen by the callback
            // and by the distributor.
            victim.ForEachComponent<StrikeReceiver>(t => { t.ReceiveStrike(contact); });
        }
        catch (Exception ex)
        {
            Exceptionator.StaticException("combat strike exception" + ex.Message);
        }

        try
        {
            if ( contact.Impacted && StrikeImpacted != null)
                StrikeImpacted(contact);

            NotifyEventDistributor( contact );
        }
        catch (Exception ex)
        {
            Exceptionator.StaticException("combat impacted exception" + ex.Message);
        }
    }

    void NotifyEventDistributor( CombatContact contact )
    {
		if (null == EventDistributor.Instance)
			return;

        if ( contact == null || contact.Attack.Attacker == null || contact.Victim == null )
        {
            return;
        }

        // Player attacks report Kill or Attack. Hits on the player report HitInterrupt only when
        // impacted. Contacts between non-player objects send nothing.
        if ( contact.Attack.Attacker.GetComponent<PlayerController>() != null )
        {
            if ( contact.CausedDeath )
			    EventDistributor.Instance.RecieveEvent( new GameplayEvent( GameplayEvent.Type.Kill, contact ) );
            else
			    EventDistributor.Instance.RecieveEvent( new GameplayEvent( GameplayEvent.Type.Attack, contact ) );
        }
        else if ( contact.Victim.GetComponent<PlayerController>() != null )
        {
            if (contact.Impacted)
                EventDistributor.Instance.RecieveEvent( new GameplayEvent( GameplayEvent.Type.HitInterrupt) );
        }
    }

    public void Shutdown()
    {
        // Covers every contact on the attack, including contacts made by its other strikes.
        foreach (var contact in attack.Contacts)
        {
            // A contact that has not impacted by now is marked missed, so an evaded contact that
            // did not impact gets both the miss callback and the evade callback.
            if (!contact.Impacted) contact.Missed = true;
            if (contact.Missed && StrikeMissed != null)
                StrikeMissed(contact);
            if (contact.Evaded && StrikeEvaded != null)
                StrikeEvaded(contact);
        }
        attack.OnStrikeFinished();
    }
    
    public Action<CombatContact> StrikeImpacted;
    public Action<CombatContact> StrikeMissed;
    public Action<CombatContact> StrikeEvaded;
    
    [System.Diagnostics.Conditional("SHOW_LOG")]
    void Log(string message)
    {
    }
}
