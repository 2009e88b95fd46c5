/*
 * Holds a static handle to the latest started iOS network authorisation failure panel. The static
 * Display sends its state machine the trigger event, and Trigger activates the first child.
 */
using UnityEngine;

public class FrontendIAPNetworkAuthorisationFailurePanel_iOS : MonoBehaviour
{
	private GameObject myChild;

	public PlayMakerFSM fsm;

	private static FrontendIAPNetworkAuthorisationFailurePanel_iOS staticCurrentActive = null;

	public static void Display()
	{
		if (FrontendIAPNetworkAuthorisationFailurePanel_iOS.staticCurrentActive.fsm != null)
		{
			FrontendIAPNetworkAuthorisationFailurePanel_iOS.staticCurrentActive.fsm.Fsm.Event("TriggerIAPNetworkAuthorisationFailurePanel_iOS");
		}
	}

	private void Start()
	{
		this.myChild = base.transform.GetChild(0).gameObject;
		// Each newly started instance replaces the previous one in the static slot, and Display
		// expects one to have started already.
		FrontendIAPNetworkAuthorisationFailurePanel_iOS.staticCurrentActive = this;
	}

	private void OnDestroy()
	{
		if (FrontendIAPNetworkAuthorisationFailurePanel_iOS.staticCurrentActive == this)
		{
			FrontendIAPNetworkAuthorisationFailurePanel_iOS.staticCurrentActive = null;
		}
	}

	private void Trigger()
	{
		if (this.myChild != null)
		{
			NGUITools.SetActiveSelf(this.myChild, true);
		}
	}
}
