/*
 * Switches the object's PlayerController to the configured state when run as an action. With
 * Temporarily set, the coroutine never ends by itself, and Finish calls ResetState on the
 * controller.
 */
using System.Collections;
using UnityEngine;

public class ChangePlayerState : ScriptableObject, ActionInterface<GameObject> {

    [ObjectAsType("Parameters/Player/PlayerStates")]
    public PlayerState NewPlayerState;
    public bool Temporarily = false;

    public IEnumerator Run(GameObject gameObject)
    {
        var playerController = gameObject.GetComponent<PlayerController>();
        if (playerController != null)
        {
            playerController.ChangeState(NewPlayerState);
        }
        if (Temporarily)
        {
            // Waiting forever keeps the action running, so the temporary state lasts until the
            // action is finished.
            while (true)
            {
                yield return new WaitForSeconds(float.PositiveInfinity);
            }
        }
    }

    public void Finish(GameObject gameObject, bool interrupted)
    {
        if (Temporarily)
        {
            var playerController = gameObject.GetComponent<PlayerController>();
            if (playerController != null)
            {
                playerController.ResetState();
            }
        }
    }
}
