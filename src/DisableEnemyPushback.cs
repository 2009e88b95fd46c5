/*
 * Adds the object to the position monitor's ignore list for Duration seconds. When Duration is
 * zero or less, it stays there until Finish removes it.
 */
using System.Collections;
using UnityEngine;

public class DisableEnemyPushback : ScriptableObject, ActionInterface<GameObject>
{
	public float Duration; // Time to disable enemy pushback. If 0, Duration will be infinite.
	
	#region ActionInterface implementation
	public IEnumerator Run(GameObject gameObject)
	{
		SingletonBehaviour<CharacterPositionMonitor>.Instance.AddIgnoreEnemy(gameObject);

		if (Duration > 0)
		{
			yield return new WaitForSeconds(Duration);
		}
		else
		{
			// This loop never ends, so the removal below is reached only after a positive
			// Duration.
			while(true)
			{
                yield return new WaitForSeconds(float.PositiveInfinity);
			}
		}
		SingletonBehaviour<CharacterPositionMonitor>.Instance.RemoveIgnoreEnemy(gameObject);
	}
	
	public void Finish(GameObject gameObject, bool interrupted)
	{
		SingletonBehaviour<CharacterPositionMonitor>.Instance.RemoveIgnoreEnemy(gameObject);
	}
	#endregion
}
