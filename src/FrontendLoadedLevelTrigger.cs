using UnityEngine;

[AddComponentMenu("Frontend/Loaded Level Trigger")]
public class FrontendLoadedLevelTrigger : MonoBehaviour
{
	private bool levelLoaded;

	public NeededAction[] actions = new NeededAction[0];

	private void Start()
	{
		// Start sets the flag so that the first Update arms every action, and later Updates run
		// them.
		this.levelLoaded = true;
	}

	private void Update()
	{
		if (this.levelLoaded)
		{
			NeededAction[] array = this.actions;
			for (int i = 0; i < array.Length; i++)
			{
				NeededAction neededAction = array[i];
				neededAction.delay.Set();
			}
			this.levelLoaded = false;
			// Delays are checked only from the next frame on.
			return;
		}
		NeededAction[] array2 = this.actions;
		for (int j = 0; j < array2.Length; j++)
		{
			NeededAction neededAction2 = array2[j];
			if (neededAction2.delay.IsTriggered())
			{
				neededAction2.Trigger();
			}
		}
	}
}
