/*
 * Condition that passes only when the object has an EnemyController currently in the configured
 * State; objects without one fail.
 */
using UnityEngine;

public class HasEnemyState : ScriptableObject, ConditionInterface<GameObject>
{
    [ObjectAsType("Parameters/Names/EnemyStateTags")]
    public EnemyStateTag State;

    public bool IsValid(GameObject gameObject)
    {
        EnemyController controller = gameObject.GetComponent<EnemyController>();

        return controller != null && controller.IsInState(State);
    }
}
