/*
 * Runs as an action that reports a jump or a crouch to the level manager, depending on the chosen
 * type.
 */
using UnityEngine;
using System.Collections;

public class AddAnalyticsCounter : ScriptableObject, ActionInterface<GameObject>
{
	public enum AnalyticsType
	{
		None,
		Jump,
		Crouch,
	}
	
	public AnalyticsType Analytics;
	public IEnumerator Run( GameObject gameObject )
	{
		// None reports nothing, and the coroutine finishes in its first step.
		switch(Analytics)
		{
		case AnalyticsType.Jump:
			LevelManager.Instance.OnPlayerJumped();
			break;
		case AnalyticsType.Crouch:
			LevelManager.Instance.OnPlayerCrouched();
			break;
		}
		
		yield break;
	}
	
	public void Finish( GameObject gameObject, bool interrupted)
	{
	}
}
