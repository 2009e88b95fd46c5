/*
 * Runs and finishes a GameObject action on the combat context's victim. A null Action or null
 * victim makes Run end without yielding and Finish do nothing.
 */
using System.Collections;
using UnityEngine;

public class ActionOnVictim : ScriptableObject, ActionInterface<CombatContextInterface>
{
	[EditInlineNew(typeof(ActionInterface<GameObject>))]
	public Object Action;

	#region ActionInterface implementation
	public IEnumerator Run(CombatContextInterface context)
	{
		if (Action == null)
		{
			yield break;
		}
		GameObject victim = context.Victim;
		if (victim != null)
		{
			IEnumerator actionRun = (Action as ActionInterface<GameObject>).Run(victim);
			// Each inner yield is passed on, so this coroutine lasts as long as the inner one.
			while (actionRun.MoveNext())
			{
				yield return actionRun.Current;
			}
		}
	}
	
	public void Finish(CombatContextInterface context, bool interrupted)
	{
		if (Action == null)
		{
			return;
		}
		GameObject victim = context.Victim;
		if (victim != null)
		{
			(Action as ActionInterface<GameObject>).Finish(victim, interrupted);
		}
	}
	#endregion
}
