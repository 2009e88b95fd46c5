/*
 * Arms every action's delay on the first Update after Start. On later frames it fires each action
 * whose delay has elapsed.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Loaded Level Trigger")]
public class FrontendLoadedLevelTrigger : MonoBehaviour
{
	private bool levelLoaded;

	public NeededAction[] actions = new NeededAction[0];

	private void Start()
	{
		this.levelLoaded = true;
	}

	private void Update()
	{
		if (this.levelLoaded)
		{
			NeededAction[] actionsToSet = this.actions;
			for (int i = 0; i < actionsToSet.Length; i++)
			{
				NeededAction neededAction = actionsToSet[i];
				neededAction.delay.Set();
			}
			// The flag is cleared so arming happens only once, and that frame returns before any
			// action is checked.
			this.levelLoaded = false;
			return;
		}
		NeededAction[] actionsToCheck = this.actions;
		for (int j = 0; j < actionsToCheck.Length; j++)
		{
			NeededAction neededAction = actionsToCheck[j];
			if (neededAction.delay.IsTriggered())
			{
				neededAction.Trigger();
			}
		}
	}
}
