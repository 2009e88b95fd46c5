/*
 * Plays the scene's intro cinematic as a flow, or falls back to a LevelFlowSkip when no cinematic
 * is found.
 */
using System;
using UnityEngine;

#region Flow Parameters
public class FlowPlayIntroCinematicParameters : FlowParameters
{
    public override LevelFlow CreateFlow(Action CompletedDelegate) {
        var cinematicObj = GameObject.FindGameObjectWithTag("IntroCinematic");

        PlayCinematicShot playCinematic = null;
        if (cinematicObj != null) {
            playCinematic = cinematicObj.GetComponent<PlayCinematicShot>();
        }

        if (playCinematic != null) {
            LevelFlowIntroCinematic flow = new LevelFlowIntroCinematic(playCinematic);
            // The cinematic's Finished event drives the flow's completion handler.
            playCinematic.Finished += flow.OnCinematicComplete;
            flow.Completed = CompletedDelegate;
            return flow;
        } else {
            // Used when no object carries the IntroCinematic tag or that object lacks a
            // PlayCinematicShot.
            return new LevelFlowSkip() { Completed = CompletedDelegate };
        }
    }
}
#endregion
