/*
 * Holds a static handle to the latest started in-app purchase failure panel. The static Display
 * fires its state machine event, and Trigger shows the first child.
 */
using UnityEngine;

public class FrontendIAPPurchaseFailurePanel : MonoBehaviour
{
	private GameObject myChild;

	public PlayMakerFSM fsm;

	private static FrontendIAPPurchaseFailurePanel staticCurrentActive = null;

	public static void Display()
	{
		if (FrontendIAPPurchaseFailurePanel.staticCurrentActive.fsm != null)
		{
			FrontendIAPPurchaseFailurePanel.staticCurrentActive.fsm.Fsm.Event("TriggerIAPPurchaseFailurePanel");
		}
	}

	private void Start()
	{
		// The first child is the panel body that Trigger activates, so this object needs at least
		// one child.
		this.myChild = base.transform.GetChild(0).gameObject;
		FrontendIAPPurchaseFailurePanel.staticCurrentActive = this;
	}

	private void OnDestroy()
	{
		if (FrontendIAPPurchaseFailurePanel.staticCurrentActive == this)
		{
			FrontendIAPPurchaseFailurePanel.staticCurrentActive = null;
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
