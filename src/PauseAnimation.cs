/*
 * Freezes a combatant's animations and strike controller for Duration seconds, or indefinitely
 * when Duration is zero or negative, and Finish undoes the pause; both methods do nothing unless
 * the object has both components.
 */
using UnityEngine;
using System.Collections;

public class PauseAnimation : ScriptableObject, ActionInterface<GameObject>
{
    public float Duration = 0f;

    public IEnumerator Run(GameObject gameObject)
    {
        CombatAnimation combatAnim = gameObject.GetComponent<CombatAnimation>();
        CombatStrikeController strikeController = gameObject.GetComponent<CombatStrikeController>();

        if (combatAnim == null || strikeController == null) yield break;

        combatAnim.PauseAnimations();
        strikeController.Paused = true;


        if (Duration > 0f)
        {
            yield return new WaitForSeconds(Duration);
        }
        else
        {
            // With no positive Duration the coroutine never completes, so the pause lasts until
            // Finish runs.
            while (true)
            {
                yield return new WaitForSeconds(float.PositiveInfinity);
            }
        }

        combatAnim.UnpauseAnimations();
    }

    public void Finish(GameObject gameObject, bool interrupted)
    {
        CombatAnimation combatAnim = gameObject.GetComponent<CombatAnimation>();
        CombatStrikeController strikeController = gameObject.GetComponent<CombatStrikeController>();

        if (combatAnim == null || strikeController == null) return;

        // Unpausing here covers interrupted runs that never reached the end of Run.
        combatAnim.UnpauseAnimations();
        strikeController.Paused = false;
    }
}
