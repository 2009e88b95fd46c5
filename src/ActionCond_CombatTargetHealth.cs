/*
 * Condition that holds only while the object's current attack has a victim whose health is at
 * least MinHealth.
 */
using UnityEngine;

public class ActionCond_CombatTargetHealth : ScriptableObject, ConditionInterface<GameObject>
{
    public float MinHealth;

    public bool IsValid(GameObject go)
    {
        CombatAttackComponent attackComp = go.GetComponent<CombatAttackComponent>();

        if (attackComp == null) return false;

        CombatAttack curAttack = attackComp.CurrentAttack;
        if (curAttack == null || curAttack.Victim == null) return false;

        CombatHealth victimHealth = curAttack.Victim.GetComponent<CombatHealth>();

        // A victim without CombatHealth fails the check, while equal health passes: MinHealth 10
        // and health 10 gives true.
        return victimHealth != null && victimHealth.CurrentHealth >= MinHealth;
    }
}
