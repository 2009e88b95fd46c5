/*
 * Chooses attack targets along the x axis, keeping one primary target (MostRecentLockedTarget)
 * plus a list of extra locked targets. Targets searches again only when ShouldRetarget finds the
 * lock stale. Retarget gathers candidates from NewTargets by tag and side. ReselectLockedTarget
 * then makes the nearest untagged candidate primary and trims the list to MultiTarget-tagged
 * entries. SwitchTargets forces the same rebuild in the last locked direction, and SetLockOn pins
 * a chosen object directly; all share LockedTargets, MostRecentLockedTarget and
 * LockedSearchDirection.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles target selection for the player and possibly other characters when multitarget attacks are
/// available. Intended to be used in a script attached to a controller (currently the PlayerController)
// in need of automatic target selection.
/// </summary>
public class PlayerTargetSelectorMultitarget : TargetSelector
{
    public Facing SearchDirection;

    private Transform AttackerTransform;
    private string TargetTag;

    /// <summary>
    /// Direction of the last Retarget; it starts Undecided, so the first Left or Right request
    /// forces a search.
    /// </summary>
    private Facing LockedSearchDirection = Facing.Undecided;

    public GameObject MostRecentLockedTarget = null;
    private List<GameObject> LockedTargets = new List<GameObject>();

    public PlayerTargetSelectorMultitarget(Transform AttackerTransform, string TargetTag)
    {
        this.AttackerTransform = AttackerTransform;
        this.TargetTag = TargetTag;
    }

    private void OnUnlockTarget()
    {
        LockedTargets.Clear();
        MostRecentLockedTarget = null;
    }

    public void SwitchTargets()
    {
        // Kept before OnUnlockTarget clears it, so the old primary can be taken out of the rebuilt
        // list below.
        GameObject LastTarget = MostRecentLockedTarget;
        OnUnlockTarget();
        Retarget(LockedSearchDirection);

        // Counts entries lacking the MultiTarget tag, the only ones ReselectLockedTarget can make
        // primary. With old primary A and another untagged B the count is 2, A is removed and B
        // becomes primary; with A alone, A is chosen again.
        int MultitargetCount = 0;
        for (int i = 0; i < LockedTargets.Count; ++i)
        {
            if (LockedTargets[i] == null)
            {
                continue;
            }

            if (!CharacterTagExtensions.HasCharacterTag(LockedTargets[i], CharacterTag.Fixed.MultiTarget))
            {
                ++MultitargetCount;
            }
        }
        
        if (MultitargetCount > 1 && LastTarget != null)
        {
            LockedTargets.Remove(LastTarget);
        }

        ReselectLockedTarget();
        return;
    }

    public void SetLockOn(GameObject inTarget)
    {
        // Keeps only MultiTarget-tagged entries, then puts inTarget first; the index moves on only
        // when nothing was removed, so no entry is skipped.
        for (int i = 0; i < LockedTargets.Count; )
        {
            if (!CharacterTagExtensions.HasCharacterTag(LockedTargets[i], CharacterTag.Fixed.MultiTarget))
            {
                LockedTargets.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
        MostRecentLockedTarget = inTarget;
        LockedTargets.Insert(0,inTarget);
    }

    /// <summary>
    /// Yields valid targets, either the current target until it is destroyed or is of incorrect type,
    /// or new targets as the current target is destroyed.
    /// </summary>
    /// <param name="SearchDirection">The direction in which to search for a target.</param>
    /// <returns>Valid targets, in order of preference.</returns>
    public IEnumerable<GameObject> Targets(Facing SearchDirection)
    {
        if (ShouldRetarget(SearchDirection))
        {
            OnUnlockTarget();
            Retarget(SearchDirection);
            ReselectLockedTarget();
        }

        // The primary comes first and may be null when no candidate is in range; the locked extras
        // follow. As an iterator, this runs the retarget check only when enumeration starts.
        yield return MostRecentLockedTarget;
        foreach (GameObject target in LockedTargets)
        {
            yield return target;
        }
    }

    private bool ShouldRetarget(Facing SearchDirection)
    {
        // Only Left and Right can trigger a retarget here; Undecided or Unknown requests pass this
        // test.
        if ((SearchDirection == Facing.Left && LockedSearchDirection != Facing.Left) || (SearchDirection == Facing.Right && LockedSearchDirection != Facing.Right))
        {
            return true;
        }
        if (MostRecentLockedTarget == null)
        {
            return true;
        }
        if (CharacterTagExtensions.HasCharacterTag(MostRecentLockedTarget, CharacterTag.Fixed.NotTargetable))
        {
            return true;
        }
        // The primary is behind the attacker relative to the requested direction; a target at
        // exactly the attacker's x passes.
        if (MostRecentLockedTarget.transform.position.x < AttackerTransform.position.x && SearchDirection == Facing.Right
            || MostRecentLockedTarget.transform.position.x > AttackerTransform.position.x && SearchDirection == Facing.Left)
        {
            return true;
        }

        float xDistance = Mathf.Abs(MostRecentLockedTarget.transform.position.x - AttackerTransform.position.x);
        // E.g. a primary 1.6 units away in x forces a new search, while one 1.4 away is kept.
        if (xDistance > 1.5f)
        {
            return true;
        }

        return false;
    }

    private void Retarget(Facing SearchDirection)
    {
        LockedTargets.Clear();
        LockedSearchDirection = SearchDirection;

        foreach (GameObject target in NewTargets(SearchDirection))
        {
            if (CharacterTagExtensions.HasCharacterTag(target,CharacterTag.Fixed.NotTargetable))
            {
                continue;
            }
            LockedTargets.Add(target);
        }
    }


    private void ReselectLockedTarget()
    {
        MostRecentLockedTarget = null;
        // Only candidates strictly under 5 units away in x can become primary; with untagged
        // candidates at 1.2 and 3.0 the one at 1.2 wins. If all are 5 or more away, the primary
        // stays null and the list is left as it was.
        float MinDist = 5.0f;
        for (int i = 0; i < LockedTargets.Count; ++i)
        {
            if (!CharacterTagExtensions.HasCharacterTag(LockedTargets[i], CharacterTag.Fixed.MultiTarget) && !CharacterTagExtensions.HasCharacterTag(LockedTargets[i], CharacterTag.Fixed.NotTargetable))
            {
                float xDistance = Mathf.Abs(LockedTargets[i].transform.position.x - AttackerTransform.position.x);
                if (xDistance < MinDist)
                {
                    MinDist = xDistance;
                    MostRecentLockedTarget = LockedTargets[i];
                }
            }
        }
        if (MostRecentLockedTarget != null)
        {
            // Once the primary is taken out, entries without MultiTarget are dropped, leaving only
            // MultiTarget-tagged extras.
            LockedTargets.Remove(MostRecentLockedTarget);
            for (int i = 0; i < LockedTargets.Count; )
            {
                if (!CharacterTagExtensions.HasCharacterTag(LockedTargets[i], CharacterTag.Fixed.MultiTarget))
                {
                    LockedTargets.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
        }
    }

    /// <summary>
    /// Searches for and lists new viable targets.
    /// </summary>
    /// <param name="SearchDirection">The direction in which to search for a target.</param>
    /// <returns>New viable targets, in no particular order</returns>
    public IEnumerable<GameObject> NewTargets(Facing SearchDirection)
    {
        // An Unknown direction or a missing attacker yields nothing.
        if (SearchDirection == Facing.Unknown || AttackerTransform == null)
        {
            yield break;
        }

        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag(TargetTag))
        {
            if (CharacterTagExtensions.HasCharacterTag(enemy, CharacterTag.Fixed.NotTargetable))
            {
                continue;
            }

            // Undecided accepts every targetable object with the tag, on either side.
            if (SearchDirection == Facing.Undecided)
            {
                yield return enemy;
            }

            float xDistance = Mathf.Abs(enemy.transform.position.x - AttackerTransform.position.x);
            // Objects within 0.1 units in x count as lying in the search direction whichever way
            // it points.
            if (SearchDirection != Facing.Undecided && xDistance < 0.1)
            {
                yield return enemy;
            }

            if (SearchDirection != Facing.Undecided)
            {
                // Left selects objects with smaller x than the attacker; any other direction
                // selects objects with equal or larger x.
                if ((enemy.transform.position.x < AttackerTransform.position.x) == (SearchDirection == Facing.Left))
                {
                    yield return enemy;
                }
            }
        }
    }

    public GameObject PrimaryTarget(Facing SearchDirection)
    {
        // Falls back to the first locked entry, then to a full SwitchTargets rebuild, and can
        // still return null. SearchDirection is not read here.
        if (MostRecentLockedTarget != null)
        {
            return MostRecentLockedTarget;
        }

        if (LockedTargets.Count > 0)
        {
            return LockedTargets[0];
        }

        SwitchTargets();
        return MostRecentLockedTarget;
    }
}
