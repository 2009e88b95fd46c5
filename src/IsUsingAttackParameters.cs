/*
 * Passes when the context's current attack uses the configured AttackParameters, compared with ==.
 */
using UnityEngine;

public class IsUsingAttackParameters :
    ScriptableObject,
    ConditionInterface<CombatContextInterface>
{
    public AttackParameters AttackParameters;
    
    public bool IsValid(
        CombatContextInterface context
    ) {
        return context.Attack.AttackParameters == AttackParameters;
    }
}
