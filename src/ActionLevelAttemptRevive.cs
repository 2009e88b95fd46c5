/*
 * Level action that revives the player found by tag and turns cinematic mode off. It then tells
 * the AI coordinator to stop enemy attacks whether or not a player was found. It finishes in a
 * single step, and Finish does nothing.
 */
using UnityEngine;
using System.Collections;

public class ActionLevelAttemptRevive : ScriptableObject, ActionInterface<GameObject>
{
	public IEnumerator Run(GameObject context)
	{
		GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
	
		if(playerObj != null)
		{
			PlayerController pc = playerObj.GetComponent<PlayerController>();	
			
			// revive player
			pc.Revive();
	
			// turn off cinematic mode
			Singleton<CinematicMode>.Instance.SetCinematicMode(false, SingletonBehaviour<LevelManager>.Instance);
		}

		// Stop all enemies
		if( SingletonBehaviour<AICoordinator>.Instance != null )
			SingletonBehaviour<AICoordinator>.Instance.StopAllEnemiesAttacking();
		
		yield break;
	}
	
	public void Finish(GameObject context, bool interrupted)
	{
	}
}
