/*
 * Shows an in-app purchase success panel with the amount of funds added. Start registers the
 * latest instance statically and finds the optional amount label under the first child. Display
 * writes the amount into that label and sends the state machine its trigger event, while Trigger
 * activates the child and writes the amount too.
 */
using UnityEngine;

public class FrontendIAPPurchaseSuccessPanel : MonoBehaviour
{
	private GameObject myChild;

	[HideInInspector]
	public UILabel myItemLabel;

	public PlayMakerFSM fsm;

	private static FrontendIAPPurchaseSuccessPanel staticCurrentActive = null;

	public static void Display(string fundsAdded)
	{
		// The amount text is set before the event is sent, so the panel already shows the new
		// value when the state machine opens it.
		if (FrontendIAPPurchaseSuccessPanel.staticCurrentActive.fsm != null)
		{
			if (FrontendIAPPurchaseSuccessPanel.staticCurrentActive.myItemLabel != null)
			{
				FrontendIAPPurchaseSuccessPanel.staticCurrentActive.myItemLabel.text = fundsAdded;
				FrontendIAPPurchaseSuccessPanel.staticCurrentActive.myItemLabel.MarkAsChanged();
			}
			FrontendIAPPurchaseSuccessPanel.staticCurrentActive.fsm.Fsm.Event("TriggerIAPPurchaseSuccessPanel");
		}
	}

	private void Start()
	{
		this.myChild = base.transform.GetChild(0).gameObject;
		if (this.myChild != null)
		{
			// The amount label is optional; without a Label_AMOUNT child, Display and Trigger skip
			// writing text.
			Transform amountTransform = this.myChild.transform.FindChild("Label_AMOUNT");
			if (amountTransform != null)
			{
				this.myItemLabel = amountTransform.GetComponent<UILabel>();
			}
		}
		FrontendIAPPurchaseSuccessPanel.staticCurrentActive = this;
	}

	private void OnDestroy()
	{
		if (FrontendIAPPurchaseSuccessPanel.staticCurrentActive == this)
		{
			FrontendIAPPurchaseSuccessPanel.staticCurrentActive = null;
		}
	}

	private void Trigger(string fundsAdded)
	{
		if (this.myChild != null)
		{
			NGUITools.SetActiveSelf(this.myChild, true);
			if (this.myItemLabel != null)
			{
				this.myItemLabel.text = fundsAdded;
				this.myItemLabel.MarkAsChanged();
			}
		}
	}
}
