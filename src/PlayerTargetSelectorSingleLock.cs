/*
 * Holds a lock on one target for the player instead of re-picking on every call. Candidates from
 * one side are cached along with the side they were built for. Each Targets call first runs
 * ShouldRetarget, which prunes stale entries and decides whether Retarget rebuilds the list and
 * ReselectLockedTarget picks a new lock. Entries tagged MultiTarget stay in the list but are never
 * chosen as the lock. SwitchTargets and SetLockOn let callers move the lock directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerTargetSelectorSingleLock : TargetSelector
{
    /// <summary>
    /// Candidates from the last rebuild on LockedSearchDirection's side; ShouldRetarget and
    /// SetLockOn remove entries in place.
    /// </summary>
    private List<GameObject> LockedTargets = new List<GameObject>();
    private Facing LockedSearchDirection = Facing.Undecided;
    public GameObject MostRecentLockedTarget;
    public Facing SearchDirection;

    private Transform AttackerTransform;
    private string TargetTag;

    public PlayerTargetSelectorSingleLock(Transform AttackerTransform, string TargetTag)
    {
        this.AttackerTransform = AttackerTransform;
        this.TargetTag = TargetTag;
    }

    /// <summary>
    /// Undecided marks that no side has been searched yet, so the side-switch test in
    /// ShouldRetarget cannot fire on the next call.
    /// </summary>
    void OnUnlockTarget()
    {
        LockedTargets.Clear();
        MostRecentLockedTarget = null;
        LockedSearchDirection = Facing.Undecided;
    }
    
    public void SwitchTargets()
    {
        // The side and the lock are kept before OnUnlockTarget resets them, so the rebuild
        // searches the same side.
        Facing previousSearchDirection = LockedSearchDirection;
        GameObject previousLockedTarget = MostRecentLockedTarget;
        OnUnlockTarget();
        Retarget(previousSearchDirection);
        // Counts non-null entries without the MultiTarget tag, which are the ones
        // ReselectLockedTarget may choose from.
        int LockedTargetsData = 0;
        for(int targetIndex = 0; targetIndex < LockedTargets.Count; targetIndex++)
        {
            if(LockedTargets[targetIndex] == null)
            {
                continue;
            }
            if(!LockedTargets[targetIndex].HasCharacterTag(CharacterTag.Fixed.MultiTarget))
            {
                LockedTargetsData++;
            }
        }
        // With A at 0.5 and B at 1.0 and A previously locked, A is removed and B becomes the lock;
        // when only one such target remains it is kept, so the lock may stay the same.
        if(LockedTargetsData > 1 && previousLockedTarget != null)
        {
            // The previous lock is dropped so a different target gets picked.
            LockedTargets.Remove(previousLockedTarget);
        }
        ReselectLockedTarget();
    }

    /// <summary>
    /// Chooses the nearest entry not tagged MultiTarget by x gap, counting only gaps under 5: gaps
    /// of 1.2 and 0.8 pick the 0.8 entry, and if every gap is 5 or more the lock becomes null.
    /// </summary>
    void ReselectLockedTarget()
    {
        MostRecentLockedTarget = null;
        float MinDistance = 5;
        for(int targetIndex = 0; targetIndex < LockedTargets.Count; targetIndex++)
        {
            if(LockedTargets[targetIndex].HasCharacterTag(CharacterTag.Fixed.MultiTarget))
            {
                continue;   
            }
            
            float CurrentDistance = Mathf.Abs(LockedTargets[targetIndex].transform.position.x - AttackerTransform.position.x);
            if(CurrentDistance < MinDistance)
            {
                MinDistance = CurrentDistance;
                MostRecentLockedTarget = LockedTargets[targetIndex];
            }
        }
    }

    /// <summary>
    /// Every entry not tagged MultiTarget is removed, MultiTarget entries stay, and inTarget is put
    /// at the front as the new lock.
    /// </summary>
    public void SetLockOn(GameObject inTarget)
    {
        // The index only advances past kept entries, because RemoveAt shifts the next entry into
        // the current slot.
        for (int targetIndex = 0; targetIndex < LockedTargets.Count; ) 
        {
            if(LockedTargets[targetIndex].HasCharacterTag(CharacterTag.Fixed.MultiTarget))
            {
                targetIndex++;
                continue;
            }
            LockedTargets.RemoveAt(targetIndex);
        }

        MostRecentLockedTarget = inTarget;
        LockedTargets.Insert(0, inTarget);
    }

    /// <summary>
    /// As an iterator, the retarget check only runs once enumeration starts; it then yields exactly
    /// one element, the current lock, which may be null.
    /// </summary>
    public IEnumerable<GameObject> Targets(Facing SearchDirection)
    {
        if(ShouldRetarget(SearchDirection))
        {
            OnUnlockTarget();
            Retarget(SearchDirection);
            ReselectLockedTarget();
        }

        yield return MostRecentLockedTarget;
    }

    /// <summary>
    /// Only a move between Left and Right counts as a side switch, not one to or from Undecided.
    /// Past that first check, pruning always runs, so entries that are null, more than 3 away in x,
    /// NotTargetable or dead are removed even when the result is false.
    /// </summary>
    private bool ShouldRetarget(Facing SearchDirection)
    {
        // If it's the first time or the player switches side
        if (LockedTargets.Count == 0 
            || (SearchDirection == Facing.Left && LockedSearchDirection == Facing.Right)
            || (SearchDirection == Facing.Right && LockedSearchDirection == Facing.Left))
        {
            return true;
        }

        // Validate the locked targets and count how many valid single targets remain
        int multiTargets = 0;
        for(int targetIndex = 0; targetIndex < LockedTargets.Count; )
        {
            if(LockedTargets[targetIndex] == null)
            {
                LockedTargets.RemoveAt(targetIndex);
                continue;
            }

            float CurrentDistance = Mathf.Abs(LockedTargets[targetIndex].transform.position.x - AttackerTransform.position.x);
            // Target too far from the player
            if(CurrentDistance > 3)
            {
                LockedTargets.RemoveAt(targetIndex);
                continue;
            }

            // Remove not targetable and dead target
            if(LockedTargets[targetIndex].HasCharacterTag(CharacterTag.Fixed.NotTargetable) 
                || LockedTargets[targetIndex].GetOrCreateComponent<CombatHealth>().IsDead)
            {
                LockedTargets.RemoveAt(targetIndex);
                continue;
            }
            if(!LockedTargets[targetIndex].HasCharacterTag(CharacterTag.Fixed.MultiTarget))
            {
                multiTargets++;
            }

            targetIndex++;
        }

        if(LockedTargets.Count == 0)
        {
            return true;
        }
        if(MostRecentLockedTarget == null)
        {
            return true;
        }

        // Check if the most recent target is too far from the player
        float dis = Mathf.Abs(MostRecentLockedTarget.transform.position.x - AttackerTransform.position.x);
        // The lock must be within 1.5 in x although list entries survive up to 3, so a lock at 2.0
        // forces a rebuild while still in the list.
        if(dis > 1.5f)
        {
            return true;
        }

        // If no single targets are left
        if(multiTargets == 0)
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// The recorded side is what ShouldRetarget later compares the requested side against.
    /// </summary>
    private void Retarget(Facing SearchDirection)
    {
        LockedTargets.Clear();
        LockedSearchDirection = SearchDirection;
        foreach(GameObject target in NewTargets(SearchDirection))
        {
            LockedTargets.Add(target);
        }
    }

    /// <summary>
    /// Same scan as PlayerTargetSelector.Targets: tag match, not NotTargetable, not dead, then
    /// Undecided, same side, or within 0.1 in x.
    /// </summary>
    public IEnumerable<GameObject> NewTargets(Facing SearchDirection)
    {
        if(SearchDirection == Facing.Unknown || AttackerTransform == null)
        {
            yield break;
        }

        foreach(GameObject enemy in GameObject.FindGameObjectsWithTag(TargetTag))
        {
            if(enemy.HasCharacterTag(CharacterTag.Fixed.NotTargetable) ||
                enemy.GetOrCreateComponent<CombatHealth>().IsDead)
            {
                continue;
            }
            if(SearchDirection == Facing.Undecided)
            {
                yield return enemy;
            }


            float xDistance = Mathf.Abs(enemy.transform.position.x - AttackerTransform.position.x);
            // If the player is about to strike the target.
            if(xDistance < 0.1)
            {
                yield return enemy;
            }
            if((enemy.transform.position.x < AttackerTransform.position.x) == (SearchDirection == Facing.Left))
            {
                yield return enemy;
            }
        }
    }


    /// <summary>
    /// Returns the cached lock without any retarget check, so it reflects the last Targets,
    /// SwitchTargets or SetLockOn call.
    /// </summary>
    public GameObject PrimaryTarget(Facing SearchDirection)
    {
        return MostRecentLockedTarget;
    }
}
