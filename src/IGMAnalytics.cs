/*
 * Times how long a popup node is shown and submits that as an analytics event during the start
 * tutorial. StartIGMPanel must be called first to set the node id and start time.
 * SubmitAnalyticsEvent then reports the elapsed real time for that node.
 */
using System;
using Prime31;
using UnityEngine;

public class IGMAnalytics : MonoBehaviour
{
    private float timePanelStarted = 0f;
    private string lastNodeId = string.Empty;

    public void SubmitAnalyticsEvent(string nodeId)
    {
        if (AnalyticsSubmitter.StartTutorialActive)
        {
            // Real time since startup is unaffected by time scale, so a paused game still counts:
            // a start at 12.5 s and a submit at 20.0 s gives 7.5 s.
            float duration = Time.realtimeSinceStartup - timePanelStarted;
            AnalyticsSubmitter.Instance.Submit(
                new IGMPopupAnalyticsEvent(
                    lastNodeId,
                    new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                    new AnalyticsAttributes.TimeViewed(TimeSpan.FromSeconds(duration)),
                    AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
                    AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
                    AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime
                    )
                );
            AnalyticsSubmitter.Instance.CheckTutorialComplete();
        }
    }

    public void StartIGMPanel(string nodeId)
    {
        lastNodeId = nodeId;
        timePanelStarted = Time.realtimeSinceStartup;
    }
}
