/*
 * Runs actions as coroutines on this component. Each action can be delayed and gated by a
 * condition that is checked after the delay. The component tracks running actions so
 * FinishAllActions can finish each one and then stop every coroutine. An action can yield
 * WaitForFinish to pause until it is finished from outside, or WaitForFinishOr to wait on another
 * instruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ActionController : MonoBehaviour
{
	private List<RunningActionInterface> m_RunningActions = new List<RunningActionInterface>();

	public void ScheduleCombatActions(IEnumerable<ScheduledCombatAction> actions, CombatContextInterface context)
	{
		if(actions != null)
		{
			foreach(ScheduledCombatAction act in actions)
			{
				// These casts give null when an entry's action or condition is not of the
				// combat-context type. A null action is then skipped, and a null condition means
				// no check.
				ScheduleAction<CombatContextInterface>(act.Time, act.Action as ActionInterface<CombatContextInterface>, context, act.Condition as ConditionInterface<CombatContextInterface>);
			}
		}
	}

	public void ScheduleAction<T>(float time, ActionInterface<T> action, T context, ConditionInterface<T> condition = null)
	{
		if(action == null)
		{
			return;
		}

		StartCoroutine(RunAction(time, action, context, condition));
	}

	public void FinishAllActions(bool interrupted)
	{
		m_RunningActions.ForEach(delegate(RunningActionInterface runningAction) {
			runningAction.Finish(interrupted);
		});

		// Stopped coroutines never reach their own Remove call, so the list is emptied here.
		m_RunningActions.Clear();

		StopAllCoroutines();
	}

	private IEnumerator RunAction<T>(float time, ActionInterface<T> action, T context, ConditionInterface<T> condition = null)
	{
		if(time > 0.0f)
		{
			yield return new WaitForSeconds(time);
		}

		if(condition != null && !condition.IsValid(context))
		{
			yield break;
		}

		RunningAction<T> runningAction = new RunningAction<T>();
		runningAction.Action = action;
		runningAction.Context = context;
		m_RunningActions.Add(runningAction);

		IEnumerator e = action.Run(context);
		runningAction.CurrentEnumerator = e;
		while(e.MoveNext())
		{
			if(e.Current is WaitForFinishOr)
			{
				WaitForFinishOr waitOther = e.Current as WaitForFinishOr;
				runningAction.WaitInstruction = waitOther;
				// Resumes once the other instruction completes, then sets OtherFinished before the
				// action's next step.
				yield return waitOther.OtherWaitInstruction;
				waitOther.OtherFinished = true;
			}
			else if(e.Current is WaitForFinish)
			{
				WaitForFinish waitInstruction = e.Current as WaitForFinish;
				runningAction.WaitInstruction = waitInstruction;
				while(true)
				{
					// Parks this coroutine for good, because only Finish, which steps the action's
					// enumerator directly, moves the action past this wait.
					yield return new WaitForSeconds(Mathf.Infinity);
				}
			}
			else
			{
				yield return e.Current;
			}
		}

		runningAction.Finish(false);
		m_RunningActions.Remove(runningAction);
	}

	private interface RunningActionInterface
	{
		void Run();
		void Finish(bool interrupted);
	}

	private class RunningAction<T> : RunningActionInterface
	{
		public ActionInterface<T> Action;
		public T Context;
		public IEnumerator CurrentEnumerator;
		public WaitForFinish WaitInstruction;

		public void Run()
		{
			Action.Run(Context);
		}

		public void Finish(bool interrupted)
		{
			if(CurrentEnumerator != null && WaitInstruction != null)
			{
				WaitInstruction.WasInterrupted = interrupted;
				CurrentEnumerator.MoveNext();
			}

			Action.Finish(Context, interrupted);
		}
	}
}
