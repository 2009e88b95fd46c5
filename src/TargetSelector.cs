/*
 * Picks which objects an attack reaches: one selector returns a fixed object, the other filters
 * tagged objects by horizontal distance from a center and by side relative to the attacker.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chooses whom an attack's strikes can reach, for an attack going to the given side.
/// </summary>
public interface TargetSelector
{
    IEnumerable<GameObject> Targets(Facing AttackDirection);
    GameObject PrimaryTarget(Facing AttackDirection);
}

public class SingleTarget : TargetSelector
{
    private GameObject Target;
    public SingleTarget(GameObject target)
    {
        Target = target;
    }

    public IEnumerable<GameObject> Targets(Facing AttackDirection)
    {
        yield return Target;
    }

    public GameObject PrimaryTarget(Facing AttackDirection)
    {
        return Target;
    }
}
public class TargetWithinRadius : TargetSelector
{
    private Transform center;
    private float radius;
    private Transform attackerTransform;
    /// <summary>
    /// Captured once in the constructor, so objects tagged later are never considered.
    /// </summary>
    private GameObject[] allTargets;

    public TargetWithinRadius (Transform attackerTransform, Transform center, float radius, string targetTag)
    {
        this.center = center;
        this.radius = radius;
        this.attackerTransform = attackerTransform;
        allTargets = GameObject.FindGameObjectsWithTag(targetTag);
    }

    public IEnumerable<GameObject> Targets(Facing SearchDirection)
    {
        foreach (GameObject enemy in allTargets)
        {
            if (enemy == null)
                continue;

            // Only x counts; e.g. center x 3, enemy x 5.5, radius 2 gives distance 2.5, so the
            // enemy is skipped.
            float distance = Mathf.Abs(center.position.x - enemy.transform.position.x);
            if (distance > radius) continue;

            // Undecided accepts both sides; otherwise side is judged against the attacker, not the
            // center, and an enemy at equal x counts as right.
            if (SearchDirection == Facing.Undecided)
                yield return enemy;
            else if((enemy.transform.position.x < attackerTransform.position.x) == 
                (SearchDirection == Facing.Left))
                yield return enemy;
        }
    }
    
    public GameObject PrimaryTarget(Facing AttackDirection)
    {
        // The in-range target nearest the center on the chosen side.
        return NTExtensions.Min(Targets(AttackDirection), go => Mathf.Abs(center.position.x - go.transform.position.x) );
    }
}
