/*
 * Instantiates the configured PlayMaker prefab and wraps its FSM in a LevelFlowRunFSM with the
 * completion callback.
 */
using System;
using UnityEngine;

#region Flow Parameters
public class FlowRunFSMParameters : FlowParameters
{
    public GameObject fsmPrefab;

    public override LevelFlow CreateFlow(Action CompletedDelegate)
    {
        GameObject FSM = Instantiate(fsmPrefab) as GameObject;
        PlayMakerFSM fsm = null;
        // A null clone leaves fsm null, and the null is passed on unchanged.
        if (FSM != null)
        {
            fsm = FSM.GetComponent<PlayMakerFSM>();
        }
        LevelFlow flow = new LevelFlowRunFSM(fsm);
        flow.Completed = CompletedDelegate;
        return flow;
    }
}
#endregion
