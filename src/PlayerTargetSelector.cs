/*
 * Lists attack candidates for the player by scanning every object with the configured tag and
 * dropping any flagged NotTargetable or whose CombatHealth reports dead. An Unknown direction or a
 * missing attacker yields nothing; otherwise an enemy is kept when the search is Undecided, when
 * it lies on the searched side, or when it is within 0.1 in x of the attacker. PrimaryTarget picks
 * the kept enemy with the smallest horizontal gap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerTargetSelector : TargetSelector
{
    public Facing SearchDirection;

    private Transform AttackerTransform;
    private string TargetTag;

    public PlayerTargetSelector(Transform AttackerTransform, string TargetTag)
    {
        this.AttackerTransform = AttackerTransform;
        this.TargetTag = TargetTag;
    }

    public IEnumerable<GameObject> Targets(Facing SearchDirection)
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
            // With the attacker at x 2, an enemy at x 1 passes this test for Left and one at x 3
            // passes it for Right.
            if((enemy.transform.position.x < AttackerTransform.position.x) == (SearchDirection == Facing.Left))
            {
                yield return enemy;
            }
        }
    }


    public GameObject PrimaryTarget(Facing SearchDirection)
    {
        return NTExtensions.Min<GameObject>(Targets(SearchDirection),
            go => Mathf.Abs(go.transform.position.x - AttackerTransform.position.x));
    }
}
