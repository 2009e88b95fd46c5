/*
 * When Slomo is false, restores the time scale to 1 and ends in one step, and Finish does nothing.
 */
using System.Collections;
using UnityEngine;

public class ActionToggleSlomo : ScriptableObject, ActionInterface<GameObject>
{
	public bool Slomo;

	public IEnumerator Run(GameObject gameObject)
	{
		if(Slomo)
		{
		}
		else
		{
			Time.timeScale = 1.0f;
		}
		yield break;
	}

	public void Finish(GameObject gameObject, bool interrupted)
	{
	}
}
