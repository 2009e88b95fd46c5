/*
 * Passes when ConditionA holds for the combat context and ConditionB does not. Both are stored as
 * Unity objects and cast to the condition interface when evaluated.
 */
using System;

public class AndNotCondition : UnityEngine.ScriptableObject, ConditionInterface<
    CombatContextInterface
>
{
    [EditInlineNew(new Type[] { typeof(
        ConditionInterface<CombatContextInterface>)} )]
    public UnityEngine.Object ConditionA;
    
    [EditInlineNew(new Type[] { typeof(
        ConditionInterface<CombatContextInterface>)} )]
    public UnityEngine.Object ConditionB;
    
    public bool IsValid(
        CombatContextInterface context
    ) {
        // If ConditionA fails, ConditionB is never checked.
        return
            (ConditionA as ConditionInterface<CombatContextInterface>)
                .IsValid(context)
            &&
            !(ConditionB as ConditionInterface<CombatContextInterface>)
                .IsValid(context);
    }
}
