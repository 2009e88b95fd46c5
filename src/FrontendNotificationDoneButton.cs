/*
 * Tells the scene's notification queue that the shown notification is done when clicked, once the
 * click delay fires in Update, or at once if disabled while it is pending.
 */
using UnityEngine;

public class FrontendNotificationDoneButton : MonoBehaviour {
	
	private FrontendNotificationQueue myQueue;

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
	void Start () {
		myQueue = FrontendNotificationQueue.GetFromNotificationQueue();
		delay.Reset();
	}

	void Update() {
		if (delay.IsTriggered()) {
			Trigger();
		}
	}
	
	void OnDisable() {
		if (delay.IsSet()) {
			Trigger();
		}
	}

	void OnClick() {
		delay.Set();
	}

	private void Trigger() {
		delay.Reset();
		
		myQueue.OnNotificationDone();
	}
}
