/*
 * Conditions on a GameObject or a combat context: a health range, hits recently received by the
 * victim, death, the attacker's facing, tutorial state, a random roll, vest absorption,
 * interruption and whether the victim faces the attacker. The vest and interruption checks read
 * the single contact when the context is a CombatContactProvider and otherwise use the attack-wide
 * flags. Objects without the component a check needs make most checks fail, but the hit count
 * throws.
 */
using UnityEngine;

public class HasHealthBetween : ScriptableObject, ConditionInterface<GameObject>
{
    public float Min;
    public bool Percentage = true;

    public float Max = 100;

    public bool IsValid(GameObject gameObject)
    {
        CombatHealth health = gameObject.GetComponent<CombatHealth>();
        if(health == null)
        {
            return false;
        }
        // In percentage mode the bounds are on a 0 to 100 scale: 7.5 of 15 health gives 50, which
        // passes with Min 0 and Max 100.
        float value = Percentage ? health.CurrentHealthPercent : health.CurrentHealth;
        return (value >= Min && value <= Max);
    }
}

public class HitsReceivedCount : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public int HitCount = 1;
    public float Duration = 1.0f;



    public bool IsValid(CombatContextInterface context)
    {
        StrikeTracker tracker = context.Victim.GetComponent<StrikeTracker>();

        if(tracker == null)
        {
            // A victim without a StrikeTracker throws here instead of just failing the check.
            throw new System.Exception("Unable to use HitReceivedCount without StrikeTracker Component");
        }

        // Passes when the number StrikeTracker reports for the last Duration seconds reaches
        // HitCount; the default of 1 passes on any single hit.
        if(tracker.StrikeCount(Duration) >= HitCount)
        {
            return true;
        }

        return false;
    }
}

public class IsDead : ScriptableObject, ConditionInterface<GameObject>
{
    public bool IsValid(GameObject gameObject)
    {
        CombatHealth health = gameObject.GetComponent<CombatHealth>();
        if(health != null)
        {
            return health.IsDead;
        }
        return false;
    }
}

public class IsFacingLeft : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public bool IsValid(CombatContextInterface context)
    {
        if(context.Attack.Attacker == null)
        {
            return false;
        }
        // The attacker's facing is checked here, not the victim's.
        CharacterFacing facing = context.Attack.Attacker.GetComponent<CharacterFacing>();
        if(facing != null)
        {
            return (facing.CurrentFacing == Facing.Left);
        }
        return false;
    }
}

public class IsTutorialActive : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public bool IsValid(CombatContextInterface context)
    {
        if(SingletonBehaviour<TutorialManager>.Instance == null)
        {
            return false;
        }
        return SingletonBehaviour<TutorialManager>.Instance.IsTutorialActiveNow;
    }
}

public class PassesRandomRoll : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public float Chance = 1.0f;

    public bool IsValid(CombatContextInterface context)
    {
        // Random.value lies in [0, 1], so a Chance of 0.25 passes about a quarter of the time, 0
        // never passes and 1 almost always does.
        return Random.value < Chance;
    }
}

public class VestChargeUsed : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public bool IsValid(CombatContextInterface context)
    {
        if (context is CombatContactProvider)
        {
            return ((CombatContactProvider)context).Contact.AbsorbedByVest;
        }
        return context.Attack.AnyAbsorbedByVest;
    }
}

public class VictimInterrupted : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public bool Interrupted = true;

    public bool IsValid(CombatContextInterface context)
    {
        if(context is CombatContactProvider)
        {
            CombatContact contact = ((CombatContactProvider)context).Contact;
            // The contact stores the inverse flag, so with Interrupted true this passes only when
            // VictimWasNotInterrupted is false.
            return contact.VictimWasNotInterrupted == !Interrupted;
        }
        return (context.Attack.AnyInterrupted == Interrupted);
    }
}

public class VictimIsFacingAttacker : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public bool Away;
    public bool IsValid(CombatContextInterface context)
    {
        CharacterFacing vFacing = context.Victim.GetComponent<CharacterFacing>();
        if (vFacing == null)
        {
            return false;
        }
        // An attacker at a larger x stands on the victim's right; at equal x the attacker counts
        // as being on the left.
        Facing attackerSide = context.Attack.Attacker.transform.position.x > context.Victim.transform.position.x ? Facing.Right : Facing.Left;
        bool value = attackerSide == vFacing.CurrentFacing;
        // Away flips the result, so with Away set it passes when the victim faces away from the
        // attacker.
        return value != Away;
    }
}
