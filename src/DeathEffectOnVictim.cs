/*
 * Calls PlayDeathVO with the current attack on the victim's CombatDeathEffects, skipping a null
 * victim or a missing component. Run ends without yielding, and Finish does nothing.
 */
using System.Collections;
using UnityEngine;

public class DeathEffectOnVictim : ScriptableObject, ActionInterface<CombatContextInterface>
{
    #region ActionInterface implementation
    public IEnumerator Run(CombatContextInterface context)
    {
        GameObject victim = context.Victim;
        if (victim != null)
        {
            CombatDeathEffects deathEffects = victim.GetComponent<CombatDeathEffects>();
			if (deathEffects != null)
			{
				deathEffects.PlayDeathVO(context.Attack);
			}
        }

        yield break;
    }

    public void Finish(CombatContextInterface context, bool interrupted)
    {
    }
    #endregion
}
