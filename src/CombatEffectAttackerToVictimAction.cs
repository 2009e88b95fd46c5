/*
 * Spawns a quality-tiered effect at the attacker and slides it in a straight line toward the
 * victim at MoveSpeed units per second. Movement stops once the effect reaches or passes the
 * victim along the starting direction, and then the effect may be destroyed. Placement and
 * mirroring follow the attacker's socket or named child and the attacker's facing.
 */
using UnityEngine;
using System.Collections;

public class CombatEffectAttackerToVictimAction : ScriptableObject, ActionInterface<CombatContextInterface>
{
    public DevicePrefab[] QualityLevelPrefabs;

    public string ChildName;
    [ObjectAsType("Parameters/Names/SocketTypes")]
    public SocketType Socket;
    public bool UseSocket = true;
    public bool MirrorForLeft = true;
    public bool DestroyOnReach;
    public float MoveSpeed;

    public IEnumerator Run(CombatContextInterface context)
    {
        GameObject prefabToSpawn = null;

        if(QualityLevelPrefabs != null)
        {
            foreach(DevicePrefab data in QualityLevelPrefabs)
            {
                // The first entry whose quality level is met is used, so list order matters.
                if(data.quality.AtLeastQualityLevel())
                {
                    prefabToSpawn = data.prefab;
                    break;
                }
            }
        }

        if(prefabToSpawn == null)
        {
            yield break;
        }

        CombatEffects effectsController = context.Attack.Attacker.GetOrCreateComponent<CombatEffects>();
        GameObject effect = UseSocket ? effectsController.PlayEffect(prefabToSpawn, Socket, true) : effectsController.PlayEffect(prefabToSpawn, ChildName);
        if(MirrorForLeft && context.Attack.Attacker.GetComponent<CharacterFacing>().CurrentFacing == Facing.Left)
        {
            effect.transform.Rotate(Vector3.up, 180.0f, Space.World);
        }

        // The direction is fixed at launch, and if the victim moves, the effect keeps that
        // heading.
        Vector3 direction = (context.Attack.Victim.transform.position - context.Attack.Attacker.transform.position).normalized;

        // The dot product stays positive while the victim is still ahead along the heading. With
        // the attacker at x=0, the victim at x=4 and MoveSpeed 8, the loop ends after about half a
        // second. MoveSpeed must be positive for the effect to arrive.
        while(Vector3.Dot(context.Attack.Victim.transform.position - effect.transform.position, direction) > 0)
        {
            effect.transform.Translate(direction * MoveSpeed * Time.deltaTime, Space.World);
            yield return null;
        }

        if(DestroyOnReach)
        {
            Destroy(effect);
        }
    }

    public void Finish(CombatContextInterface context, bool interrupted)
    {
    
    }
}
