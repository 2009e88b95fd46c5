/*
 * Destroys its game object after a named level finishes loading, once the configured delay trigger
 * fires.
 */
using UnityEngine;

public class DestroyAfterLevelLoaded : MonoBehaviour
{
	public string loadedLevelName = string.Empty;
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	#region Messages
	
	void Start()
	{
		delay.Reset();
	}
	
	void Update()
	{
		if (delay.IsTriggered())
		{
			Trigger();
		}
	}
	
	void OnLevelWasLoaded(int index)
	{
		// Have we just loaded the level we're after?
		if (!string.IsNullOrEmpty(loadedLevelName) && string.Equals(Application.loadedLevelName, loadedLevelName))
		{
			// Arms the delay; Update polls it each frame and destroys the object once it reports
			// triggered. An empty level name never arms it.
			delay.Set();
		}
	}
	
	#endregion
	
	#region Event Handlers
	
	private void Trigger()
	{
		Destroy(gameObject);
	}

	#endregion
}
