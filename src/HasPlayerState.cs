/*
 * Condition that passes only when the object has a PlayerController in the configured state. An
 * object without a controller always fails.
 */
using UnityEngine;

public class HasPlayerState : ScriptableObject, ConditionInterface<GameObject> {

    [ObjectAsType("Parameters/Player/PlayerStates")]
    public PlayerState State;

    public bool IsValid(GameObject gameObject)
    {
        var playerController = gameObject.GetComponent<PlayerController>();
        if (playerController != null)
        {
            return playerController.IsInState(State);
        }
        return false;
    }
}
