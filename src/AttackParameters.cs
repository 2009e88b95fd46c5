/*
 * Describes one attack as an asset that also serves as its own attack selector, reaction selector
 * and reaction, so one asset can fill any of those roles. Selecting an attack yields only this
 * asset, and selecting a reaction returns the asset itself. Playing it as a reaction makes the
 * contact's victim request this same attack back at the original attacker. The remaining fields
 * are per-attack data set in the inspector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackParameters : ScriptableObject, AttackSelectorInterface, ReactionInterface, ReactionSelectorInterface {

    public ReactionInterface SelectReaction(CombatContact contact) {
        // since we can only handle a single reaction, just return it
        return this;
    }

    public void Play(CombatContact contact) {
        var combatController = contact.Victim.GetOrCreateComponent<CombatController>();
        // The roles swap here: the victim becomes the requester and the original attacker becomes
        // the target, so the reaction is a counter-attack using these same parameters.
        combatController.RequestAttackAsReaction(this, contact.Attack.Attacker);
    }

    /// <summary>
    /// As a reaction this always reports no impact.
    /// </summary>
    public bool Impacted { get { return false; } }

    #region Attached components

    // optional
    [ObjectAsType("Parameters/Camera/RollEffects")]
    public CameraRollEffectParameters CameraRollEffect = null;

    // optional
    [ObjectAsType("Parameters/Camera/ShakeEffects")]
    public CameraShakeEffectParameters CameraShakeEffect = null;

    // optional
    [ObjectAsType("Parameters/Camera/TrackingEffects")]
    public CameraTrackingEffectParameters CameraTrackingEffect = null;

    #endregion

    [InspectorTooltip("This animation plays on the character as soon as the attack is triggered")]
    public AnimationClip AnimationToPlay = null;
    public float AnimationBlendTime;

    [EditInlineNew(typeof(ConditionInterface<GameObject>))]
    public UnityEngine.Object HoldAnimCondition = null;
    public AnimationClip HoldAnimation = null;

    [InspectorTooltip("Specifies is attack is performed forwards or backwards.")]
    public AttackDirection Direction = AttackDirection.InBetween;
    [InspectorTooltip("Specifies the height of the attack.")]
    public AttackHeight Height = AttackHeight.Unknown;
    
    [InspectorTooltip("Specifies time after which a new attack is allowed to interrupt this attack. Reactions are always allowed to interrupt this attack.")]
    public float BreakOutTime = 0f;
    [InspectorTooltip("Specifies time after which a new opposite direction (E vs W) attack is allowed to interrupt this attack.")]
    public float ReverseBreakOutTime = 0.1f;

    [InspectorTooltip("Damage dealt to the target is attack is successful.")]
    public float Damage = 1f;
    public TimeWindow DelayReactionWindow;

    public float ScoreOnHit = 1f;
    
    [InspectorTooltip("Times during attack at which we perform hit detection. If hit is successful, reaction starts at this time. Multiple strike times can be defined for attacks that have multiple hits.")]
    public StrikeData[] Strikes;

    public List<AttackTag> TagsNew;
    public List<ScheduledCombatAction> Actions2;

    public float AttackRange = 3;
    /// <summary>
    /// This is an iterator that yields exactly one element, this asset, whatever the context holds.
    /// </summary>
    public IEnumerable<AttackParameters> SelectAttack(AttackSelectionContext context) {
        yield return this;
    }
    
    /// <summary>
    /// This is always true, matching SelectAttack, which never yields an empty sequence.
    /// </summary>
    public bool HasAttacks() { 
        return true; 
    }
}
