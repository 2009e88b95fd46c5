/*
 * Turns a flow finish into a FlowFinished event on this object's PlayMaker FSM. The parameters
 * argument is ignored.
 */
using UnityEngine;

public class FlowFinishReporter : MonoBehaviour
{
    private PlayMakerFSM fsm;

    void Awake() {
        fsm = gameObject.GetComponent<PlayMakerFSM>();
    }

    public void OnFlowFinish(FlowParameters parameters) {
        fsm.Fsm.Event("FlowFinished");
    }

}
