/*
 * A cancel button for the in-game purchase flow. It clears HUDIGPTracker's flag and raises the
 * static OnCancelIGP event, either at click time or later when the delay trigger fires.
 */
using UnityEngine;

public class HUDIGPCancel : MonoBehaviour
{
	public delegate void OnCancelIGPDel();
	public static OnCancelIGPDel OnCancelIGP;

	// Use this for initialization
	void Start ()
	{
		delay.Reset ();
	}

	void Update()
	{
		if(delay.IsTriggered())
		{
			Trigger();
		}
	}

	void OnClick()
	{
		delay.Set();
		if(delay.IsInstant())
		{
			Trigger();
		}
	}

	void OnDisable()
	{
		// A cancel that is still waiting on its delay fires at once when the object is disabled,
		// so it is not lost.
		if(delay.IsSet())
		{
			Trigger();
		}
	}

	void Trigger()
	{
		delay.Reset ();

		HUDIGPTracker.CancelIGP ();
		if(OnCancelIGP != null)
		{
			OnCancelIGP();
		}
	}

	public FrontendDelayTriggerIgnoreTimescale delay;
}
