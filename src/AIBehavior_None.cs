/*
 * Implements every AIBehaviour hook as an empty method and refuses all attacks, so an enemy given
 * this behaviour stays idle and never takes part in combat.
 */
using System;
using UnityEngine;

/// <summary>
/// Used when you want to disable all AI.
/// </summary>
public class AIBehavior_None : AIBehaviour
{
    public AIBehavior_None()
    {

    }

    public override void OnStart()
    {
    }

    public override void OnExit()
    {
    }

    public override void Update(float deltaTime, EnemyState state)
    {
    }

    public override void LateUpdate(float deltaTime, EnemyState state)
    {
    }

    public override void Start()
    {     
    }

    public override void StartAttacking()
    {
    }

    public override void StopTryingToAttack()
    {
    }

    public override void Impacted()
    {
    }

    public override void OnEnemyDestroyed()
    {
    }

    public override bool CanAttack()
    {
        // Returning false is the only behaviour here that differs from doing nothing, so the enemy
        // never reports that it can attack.
        return false;
    }

    public override void SetFinishedBehaviour(Action OnFinishedBehaviour)
    {
    }
}
