/*
 * Keeps a static handle to the most recently started gold failure panel so Display can be called
 * from anywhere, such as after a failed star purchase. Display sends the panel's state machine its
 * trigger event, and Trigger activates the panel's first child.
 */
using UnityEngine;

public class FrontendGoldFailurePanel : MonoBehaviour
{
	private GameObject myChild;

	public PlayMakerFSM fsm;

	private static FrontendGoldFailurePanel staticCurrentActive = null;

	public static void Display()
	{
		if (FrontendGoldFailurePanel.staticCurrentActive.fsm != null)
		{
			FrontendGoldFailurePanel.staticCurrentActive.fsm.Fsm.Event("TriggerGoldFailurePanel");
		}
	}

	private void Start()
	{
		this.myChild = base.transform.GetChild(0).gameObject;
		FrontendGoldFailurePanel.staticCurrentActive = this;
	}

	private void OnDestroy()
	{
		if (FrontendGoldFailurePanel.staticCurrentActive == this)
		{
			FrontendGoldFailurePanel.staticCurrentActive = null;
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
