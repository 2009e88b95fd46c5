/*
 * Level action that tells the level manager the level is complete in a single step; Finish does
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class ActionLevelComplete : ScriptableObject, ActionInterface<GameObject>
{
	public IEnumerator Run(GameObject context)
	{
		SingletonBehaviour<LevelManager>.Instance.LevelComplete();
		yield break;
	}
	
	public void Finish(GameObject context, bool interrupted)
	{
	}
}
