/*
 * Combines two nested conditions with logical AND. Each is stored as a Unity object and cast to a
 * condition over the combat context when evaluated.
 */
using System;

public class AndCondition : UnityEngine.ScriptableObject, ConditionInterface<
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
        // ConditionB is evaluated only when ConditionA passes.
        return
            (ConditionA as ConditionInterface<CombatContextInterface>)
                .IsValid(context)
            &&
            (ConditionB as ConditionInterface<CombatContextInterface>)
                .IsValid(context);
    }
}
