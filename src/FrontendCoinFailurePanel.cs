/*
 * Lets any code show the coin failure panel through the static Display call, which sends an event
 * to the PlayMaker FSM of the most recently started instance.
 */
using UnityEngine;

public class FrontendCoinFailurePanel : MonoBehaviour
{
    private GameObject myChild;
    public PlayMakerFSM fsm;

    public static void Display()
    {
        if (staticCurrentActive != null && staticCurrentActive.fsm != null)
        {
			staticCurrentActive.fsm.Fsm.Event("TriggerCoinFailurePanel");
        }
    }
   
    private static FrontendCoinFailurePanel staticCurrentActive = null;
    private void Start()
    {
        myChild = transform.GetChild(0).gameObject;

        staticCurrentActive = this;
    }

	void OnDestroy()
	{
		// Clears the static slot only if it still points at this instance, so a newer panel stays
		// reachable.
		if (staticCurrentActive == this)
		{
			staticCurrentActive = null;
		}
	}

    /// <summary>
    /// Shows the first child captured in Start.
    /// </summary>
    private void Trigger()
    {
        if (myChild != null)
        {
            NGUITools.SetActiveSelf(myChild, true);
        }
    }
}
