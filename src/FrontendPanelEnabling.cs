/*
 * Enables, disables or toggles a panel on click after a delay; OnDisable fires a pending delay at
 * once, and OnEnable discards one left set.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Panel Enabling")]
public class FrontendPanelEnabling : MonoBehaviour {
	
	public GameObject panel;
	public enum Action { Enable, Disable, Toggle }
	public Action action;
	
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
	protected virtual void Start ()
	{
		delay.Reset();
	}

	void OnEnable() {
		if (delay.IsSet()) {
			delay.Reset();
		}
	}
	
	void OnDisable() {
		if (delay.IsSet()) {
			Trigger();
		}
	}
	
	void Update () {
		if(delay.IsTriggered()) {
			Trigger();
		}
	}

	protected virtual void OnClick() {
		delay.Set();
	}
	
	private void Trigger() {
		if (enabled && panel)
		{
			bool isActive = NGUITools.GetActive(panel);
			
			if (action == Action.Enable && !isActive)
			{
				NGUITools.SetActiveSelf(panel, true);
			}
			else if (action == Action.Disable && isActive)
			{
				NGUITools.SetActiveSelf(panel, false);
			}
			else if (action == Action.Toggle)
			{
				NGUITools.SetActiveSelf(panel, !isActive);
			}
		}
		// Reset runs even when this component is disabled or panel is unset, so a pending click is
		// dropped rather than retried.
		delay.Reset();
	}
}
