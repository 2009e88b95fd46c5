/*
 * Runs a GameObject action on the combat context's attacker. Run passes on every value the inner
 * enumerator yields, and Finish passes the interrupted flag to the same attacker.
 */
using System.Collections;
using UnityEngine;

public class ActionOnAttacker : ScriptableObject, ActionInterface<CombatContextInterface>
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
		GameObject attacker = context.Attack.Attacker;
		if (attacker != null)
		{
			// Action is stored as a plain Object so the editor can hold it, and the as-cast turns
			// it back into the GameObject action interface.
			IEnumerator actionRun = (Action as ActionInterface<GameObject>).Run(attacker);
			// Stepping the inner enumerator by hand passes its yields through this coroutine frame
			// by frame.
			while (actionRun.MoveNext())
			{
				yield return actionRun.Current;
			}
		}
	}
	
	/// <summary>
	/// Like the victim variant, this returns early when Action is null.
	/// </summary>
	public void Finish(CombatContextInterface context, bool interrupted)
	{
		if (Action == null)
		{
			return;
		}
		GameObject attacker = context.Attack.Attacker;
		if (attacker != null)
		{
			(Action as ActionInterface<GameObject>).Finish(attacker, interrupted);
		}
	}
	#endregion
}
