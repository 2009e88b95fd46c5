/*
 * Condition assets that test a combat context: how the attack turned out, the attacker, the
 * victim, or how far apart the two stand. The outcome checks read the single contact when the
 * context is also a CombatContactProvider, and otherwise fall back to the attack-wide "Any" flags.
 * The attacker and victim checks pass the chosen GameObject on to a nested GameObject condition,
 * which is stored as a plain Object so it can be edited inline.
 */
using UnityEngine;

public class AttackCausedDeath : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public bool IsValid(CombatContextInterface context)
    {
        if (context is CombatContactProvider)
        {
            return ((CombatContactProvider)context).Contact.CausedDeath;
        }
        return context.Attack.AnyCausedDeath;
    }
}

public class AttackEvaded : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public bool IsValid(CombatContextInterface context)
    {
        if (context is CombatContactProvider)
        {
            return ((CombatContactProvider)context).Contact.Evaded;
        }
        return context.Attack.AnyEvaded;
    }
}

public class AttackImpacted : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public bool IsValid(CombatContextInterface context)
    {
        if(context is CombatContactProvider)
        {
            return ((CombatContactProvider)context).Contact.Impacted;
        }
        return context.Attack.AnyImpacted;
    }
}

public class ConditionOnAttacker : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    [EditInlineNew(new System.Type[] { typeof(ConditionInterface<GameObject>) })]
    public Object Condition;

    public bool IsValid(CombatContextInterface context)
    {
        // Without an attacker or a nested condition there is nothing to test, so the check fails.
        if (context.Attack.Attacker == null || Condition == null)
        {
            return false;
        }
        return (Condition as ConditionInterface<GameObject>).IsValid(context.Attack.Attacker);
    }
}

public class ConditionOnVictim : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    [EditInlineNew(new System.Type[] { typeof(ConditionInterface<GameObject>) })]
    public Object Condition;
    
    public bool IsValid(CombatContextInterface context)
    {
        if (context.Victim == null || Condition == null)
        {
            return false;
        }
        // The assigned object may not implement the GameObject condition interface, in which case
        // the check fails rather than throwing.
        var vCast = Condition as ConditionInterface<GameObject>;
        if(vCast != null)
        {
            return vCast.IsValid(context.Victim);
        }
        return false;
    }
}

public class DistanceBetween : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public float MinDistance;
    public float MaxDistance = 10.0f;

    public bool IsValid(CombatContextInterface context)
    {
        // Only the horizontal axis counts, and both bounds are inclusive: an attacker at x=2 and a
        // victim at x=-3 are 5 apart, which passes with the defaults of 0 to 10.
        float distance = Mathf.Abs(context.Victim.transform.position.x - context.Attack.Attacker.transform.position.x);
        return (distance >= MinDistance && distance <= MaxDistance);
    }
}
