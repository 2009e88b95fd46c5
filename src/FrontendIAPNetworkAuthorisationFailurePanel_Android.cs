/*
 * Holds a static handle to the latest started Android network authorisation failure panel. The
 * static Display sends its state machine the trigger event, and Trigger activates the first child.
 */
using UnityEngine;

public class FrontendIAPNetworkAuthorisationFailurePanel_Android : MonoBehaviour
{
	private GameObject myChild;

	public PlayMakerFSM fsm;

	private static FrontendIAPNetworkAuthorisationFailurePanel_Android staticCurrentActive = null;

	public static void Display()
	{
		if (FrontendIAPNetworkAuthorisationFailurePanel_Android.staticCurrentActive.fsm != null)
		{
			FrontendIAPNetworkAuthorisationFailurePanel_Android.staticCurrentActive.fsm.Fsm.Event("TriggerIAPNetworkAuthorisationFailurePanel_Android");
		}
	}

	private void Start()
	{
		this.myChild = base.transform.GetChild(0).gameObject;
		FrontendIAPNetworkAuthorisationFailurePanel_Android.staticCurrentActive = this;
	}

	private void OnDestroy()
	{
		// The static slot is cleared only if this instance still owns it, so destroying an older
		// copy does not unregister a newer one.
		if (FrontendIAPNetworkAuthorisationFailurePanel_Android.staticCurrentActive == this)
		{
			FrontendIAPNetworkAuthorisationFailurePanel_Android.staticCurrentActive = null;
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
