/*
 * Checks whether a combat animation's elapsed time lies within an inclusive range. It works both
 * as a state transition condition and as a condition on a GameObject.
 */
using System;
using DortaRa;
using UnityEngine;

public class AnimationTimeBetween :
    ScriptableObject,
    DortaRa.StateTransitionCondition,
    ConditionInterface<GameObject>
{
    public float MinTime;
    public float MaxTime;
    
    public bool IsValid(GameObject gameObject) {
        // The private overload throws when the GameObject has no CombatAnimation component.
        return IsValid(gameObject.GetComponent<CombatAnimation>());
    }
    
    private bool IsValid(CombatAnimation combatAnim) {
        if (combatAnim == null) {
            throw new Exception(
                "Animation Time Between only works with things that have a " +
                "combat animation component."
            );
        }
        
        float time = combatAnim.GetTimeThroughAnimation();
        
        // A negative bound disables that side. For example, with MinTime -1 and MaxTime 0.5, a
        // time of 0.3 passes and 0.7 fails.
        return
            (MinTime < 0 || time >= MinTime) &&
            (MaxTime < 0 || time <= MaxTime);
    }
    
    public bool IsValid(
        StateContext              context,
        StateEvent                evt
    ) {
        // The state context itself must provide the animation; otherwise an exception is thrown.
        var provider = context as CombatAnimationProvider;
        
        if (provider == null) {
            throw new Exception(
                "Animation Time Between only works with things that have a " +
                "combat animation component."
            );
        }
        
        return IsValid(provider.CombatAnimation);
    }
}
