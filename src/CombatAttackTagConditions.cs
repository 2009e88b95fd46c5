/*
 * Conditions on the attack's TagsNew collection. The "Any" variants pass when at least one listed
 * tag appears among the attack's tags, the single-tag variants test one tag, and each "DoesNot"
 * class is the exact negation of its counterpart.
 */
using UnityEngine;
using System.Linq;

public class DoesNotHaveAnyAttackTag : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public AttackTag[] AttackTags;

    public bool IsValid(CombatContextInterface context)
    {
        // Passes when no attack tag is in the list, so an attack with no tags always passes.
        return !context.Attack.AttackParameters.TagsNew.Any(tag => AttackTags.Contains(tag));
    }
}

public class DoesNotHaveAttackTag : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    [ObjectAsType("Parameters/Names/AttackTags")]
    public AttackTag AttackTag;

    public bool IsValid(CombatContextInterface context)
    {
        return !context.Attack.AttackParameters.TagsNew.Contains(AttackTag);
    }
}

public class HasAnyAttackTag : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    public AttackTag[] AttackTags;

    public bool IsValid(CombatContextInterface context)
    {
        // An attack with no tags always fails here.
        return context.Attack.AttackParameters.TagsNew.Any(tag => AttackTags.Contains(tag));
    }
}

public class HasAttackTag : ScriptableObject, ConditionInterface<CombatContextInterface>
{
    [ObjectAsType("Parameters/Names/AttackTags")]
    public AttackTag AttackTag;

    public bool IsValid(CombatContextInterface context)
    {
        return context.Attack.AttackParameters.TagsNew.Contains(AttackTag);
    }
}
