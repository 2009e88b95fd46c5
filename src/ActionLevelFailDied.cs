/*
 * Level action that reports a failed level to the level manager with false (the timeout action
 * passes true) and then stops enemy attacks. Each singleton is skipped when it is absent.
 */
using UnityEngine;
using System.Collections;

public class ActionLevelFailDied : ScriptableObject, ActionInterface<GameObject>
{
	public IEnumerator Run(GameObject context)
	{
		if( SingletonBehaviour<LevelManager>.Instance != null )
			SingletonBehaviour<LevelManager>.Instance.LevelFailed(false);
		
		// Stop all enemies
		if( SingletonBehaviour<AICoordinator>.Instance != null )
			SingletonBehaviour<AICoordinator>.Instance.StopAllEnemiesAttacking();
		
		yield break;
	}
	
	public void Finish(GameObject context, bool interrupted)
	{
	}
}
