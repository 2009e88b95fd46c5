/*
 * Opens a skill-evade window against the player. It builds a SkillEvade tied to the player's
 * EvadeController and the running object's strike and attack components, subscribes it to their
 * events, and then opens the window.
 */
using System.Collections;
using UnityEngine;

public class OpenSkillEvadeWindow : ScriptableObject, ActionInterface<GameObject>
{
    #region ActionInterface implementation
    public IEnumerator Run(GameObject gameObject)
    {
        // Requires an object tagged Player, because FindGameObjectWithTag returns null when there
        // is none.
        GameObject PlayerGameObject = GameObject.FindGameObjectWithTag("Player");
        EvadeController evadeController = PlayerGameObject.GetOrCreateComponent<EvadeController>();        
        CombatStrikeController strikeController = gameObject.GetOrCreateComponent<CombatStrikeController>();
        CombatAttackComponent attackComponent = gameObject.GetOrCreateComponent<CombatAttackComponent>();
        SkillEvade newSkillEvades = new SkillEvade(evadeController.OnSkillEvadeSuccess, evadeController.OnAttackMissNoEvade, strikeController, attackComponent, evadeController);
        evadeController.RegisterDelegate(newSkillEvades.OnPlayerEvaded);

        // The running object's impact, miss and attack-finished events are routed to the new
        // SkillEvade, and this run never removes these handlers.
        strikeController.StrikeImpacted += newSkillEvades.OnStrikeImpacted;
        strikeController.StrikeMissed += newSkillEvades.OnStrikeMissed;
        attackComponent.AttackFinished += newSkillEvades.OnAttackCancelled;

        newSkillEvades.OpenWindow();        

        yield break;
    }

    public void Finish(GameObject gameObject, bool interrupted)
    {
    }
    #endregion
}
