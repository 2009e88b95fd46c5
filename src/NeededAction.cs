using System;
using UnityEngine;

/// <summary>
/// One extra action of a button: its owner arms the delay on the click and calls Trigger once the
/// delay fires, which enables, disables or toggles the target.
/// </summary>
[Serializable]
public class NeededAction
{
	public enum What
	{
		Enable,
		Disable,
		Toggle
	}

	public What action;
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	public GameObject target;

	/// <summary>
	/// Resets the delay, so the owner's Update fires the action once per click. A missing target
	/// is skipped.
	/// </summary>
	public void Trigger()
	{
		delay.Reset();

		if (target == null)
		{
			return;
		}

		bool currentState = NGUITools.GetActive(target);
		if (action == What.Enable)
		{
			NGUITools.SetActiveSelf(target, true);
		}
		else if (action == What.Disable)
		{
			NGUITools.SetActiveSelf(target, false);
		}
		else if (action == What.Toggle)
		{
			NGUITools.SetActiveSelf(target, !currentState);
		}
	}
}
