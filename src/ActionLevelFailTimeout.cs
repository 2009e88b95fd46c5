/*
 * Level action that reports a failed level to the level manager with true (the died action passes
 * false) and then stops enemy attacks. Each singleton is skipped when it is absent.
 */
using UnityEngine;
using System.Collections;

public class ActionLevelFailTimeOut : ScriptableObject, ActionInterface<GameObject>
{
	public IEnumerator Run(GameObject context)
	{
		if( SingletonBehaviour<LevelManager>.Instance != null )
			SingletonBehaviour<LevelManager>.Instance.LevelFailed(true);
		
		// Stop all enemies
		if( SingletonBehaviour<AICoordinator>.Instance != null )
			SingletonBehaviour<AICoordinator>.Instance.StopAllEnemiesAttacking();
		
		yield break;
	}
	
	public void Finish(GameObject context, bool interrupted)
	{
	}
}
