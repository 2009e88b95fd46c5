using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy controller action that is meant to be scheduled in an AttackAction.
/// Notifies the enemy controller that the enemy's current attack has completed.
/// </summary>
public class AttackCompleted : ScriptableObject, ActionInterface<GameObject>
{
	#region ActionInterface implementation
	public IEnumerator Run(GameObject gameObject)
	{
		// Assumes the object has an EnemyController.
		EnemyController EC = gameObject.GetComponent<EnemyController>();
		EC.AttackCompleted();
	
		yield break;
	}
	
	public void Finish(GameObject gameObject, bool interrupted)
	{				
	}
	#endregion
}
